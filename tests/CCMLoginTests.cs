using System;
using System.Data;
using Xunit;

namespace ldclasslibrary.Tests
{
    public class CCMLoginTests
    {
        private static string Login(Velmera.ldclasslibrary toVelmera, string tcSource, string tcPassword, string tcBranchid, bool tlOleclass)
        {
            return toVelmera.CCMInitconnection(tcSource, Stand.User, tcPassword, Stand.Firm, "2026-2027", "", "", 1, new DateTime(2026, 12, 11), tcBranchid, tlOleclass, "", 0);
        }

        [Theory]
        [InlineData("B0001", "B0001", "0001")]
        [InlineData("", " ", " ")]
        public void LoginOpensTheSessionAndSetsItsFields(string tcBranchid, string tcExpectedid, string tcExpectedcode)
        {
            Velmera.ldclasslibrary loVelmera = new Velmera.ldclasslibrary();

            Assert.Equal("00:", Login(loVelmera, Stand.Source, Stand.Password, tcBranchid, false));

            Assert.Equal(ConnectionState.Open, loVelmera.gcConn.State);
            Assert.Equal(("LDF", "2026-2027", 2026, "ldbo", "Y"), (loVelmera.gcFirmnumber, loVelmera.gcFinancialyear, loVelmera.gnFinancialyear, loVelmera.gcUserid, loVelmera.gcGlobalonMarket));
            Assert.Equal((tcExpectedid, tcExpectedcode), (loVelmera.gcBranchid, loVelmera.gcBranchcode));
        }

        [Fact]
        public void LoginRefusalsGiveTheirTexts()
        {
            Velmera.ldclasslibrary loVelmera = new Velmera.ldclasslibrary();
            Assert.Equal("Fail: Oracle refused the login. Please check Oracle Section in Settings menu.", Login(loVelmera, Stand.Source, "wrong", "", false));
            Assert.Equal("Invalid username or password", loVelmera.gcErrormessage);

            loVelmera = new Velmera.ldclasslibrary();
            Assert.Equal("Fail: Oracle refused the login. Please check Oracle Section in Settings menu.", Login(loVelmera, "localhost:" + Stand.Port + "/nosuchdb", Stand.Password, "", false));
            Assert.Equal("Unable to connect, Check the DataSource", loVelmera.gcErrormessage);

            loVelmera = new Velmera.ldclasslibrary();
            Assert.Equal("Fail: BranchId is required while login", Login(loVelmera, Stand.Source, Stand.Password, " ", true));
            Assert.Equal("BranchId cannot be blank while OLE login.", loVelmera.gcErrormessage);
        }
    }
}
