using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // AldeRia lists: agents, beneficiary holding, bill summary, branch security, branch master, client bank details (issue 13)
    public class AldeRiaListTests
    {
        private static readonly AldeRia.ldclasslibrary moAldeRia = new AldeRia.ldclasslibrary();

        [Fact]
        public void AgentListsAndTheNextAgentNumber()
        {
            Stand.Run("INSERT INTO ldf.agents (cminsagent, cagentnum, cagentname, cctype, cupdatedate) VALUES " +
                "('007', '007', 'RAO', 'A', '2026-12-01'), ('012', '012', 'IYER', 'A', '2026-12-01'), ('009', '009', 'DAS', 'B', '2026-12-01')");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);
            Assert.Equal("Success", lcResult);

            foreach (int lnAngle in Enumerable.Range(1, 13).Where(n => n != 10))
            {
                DataTable loAgents = moAldeRia.getcompanylisttable(lnAngle, 0, "", "", " where cctype = 'A'", " order by cskypeloginid", loVelmera);
                Assert.True(loAgents != null, lnAngle + ": " + loVelmera.gcErrormessage);
                Assert.Equal(2, loAgents.Rows.Count);
            }
            Assert.Equal(3, moAldeRia.getcompanylisttable(10, 0, "", "", " where cctype = 'A'", "", loVelmera).Rows.Count);
            Assert.Equal("Total Api Records:3", loVelmera.gcErrormessage);

            DataTable loNext = moAldeRia.getcompanylisttable(97, 0, "", "", " and cctype = 'A'", " where res1.cctype = 'B'", loVelmera);
            Assert.True(loNext != null, loVelmera.gcErrormessage);
            Assert.Equal((13, 12, "009", "DAS"), (System.Convert.ToInt32(loNext.Rows[0]["linenumber"]), System.Convert.ToInt32(loNext.Rows[0]["ilines"]), loNext.Rows[0]["cagentnum"], loNext.Rows[0]["cagentname"]));
            foreach (int lnAngle in new[] { 98, 99 })
            {
                DataTable loLines = moAldeRia.getcompanylisttable(lnAngle, 0, "", "", " where res1.cctype = 'A'", "", loVelmera);
                Assert.True(loLines != null, lnAngle + ": " + loVelmera.gcErrormessage);
                Assert.Equal(new[] { 13, 13 }, loLines.AsEnumerable().Select(r => System.Convert.ToInt32(r["linenumber"])));
            }

            loVelmera.gcConn.Close();
            Assert.Null(moAldeRia.getcompanylisttable(1, 0, "", "", "", "", loVelmera));
            Assert.Equal("Connection is lost", loVelmera.gcErrormessage);
        }
    }
}
