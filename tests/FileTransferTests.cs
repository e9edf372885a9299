using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // The firms' file servers of stubs/file-servers on this machine, named by its settings
    public class FileTransferTests
    {
        private static readonly string mcHost = Environment.GetEnvironmentVariable("LD_FTP_HOST") ?? "localhost";
        private static readonly string mcFtpport = Environment.GetEnvironmentVariable("LD_FTP_PORT") ?? "2121";
        private static readonly string mcUser = Environment.GetEnvironmentVariable("LD_FTP_USER") ?? "ldftp";
        private static readonly string mcPassword = Environment.GetEnvironmentVariable("LD_FTP_PASSWORD") ?? "ldftp";
        private static readonly string mcHome = "/home/" + mcUser;

        private static string Carrier(string tcFirm, string tcPort)
        {
            return "INSERT INTO carrier VALUES ('" + tcFirm + "', '" + mcHost + "', '" + mcUser + "', '" + mcPassword + "', " + tcPort + ")";
        }

        private static string BinaryFile(out byte[] taBytes)
        {
            taBytes = Enumerable.Range(0, 3000).Select(n => (byte)(n * 7 % 256)).ToArray();
            string lcFile = Path.GetTempFileName();
            File.WriteAllBytes(lcFile, taBytes);
            return lcFile;
        }

        private static void OutFolder()
        {
            Directory.CreateDirectory(mcHome + "/out");
            File.SetUnixFileMode(mcHome + "/out", (UnixFileMode)511);
        }

        // the sftp carriers: an upload into the folder asked for, a download by port 22 from the carrier's own server
        [Theory]
        [InlineData("ftp", "FTP", "FTP", "")]
        [InlineData("sftp", "22", "23", "")]
        [InlineData("sftpout", "22", "22", "/out")]
        public void UploadThenDownloadKeepsABinaryFileWhole(string tcName, string tcUploadport, string tcDownloadport, string tcOutputlocation)
        {
            string lcFilename = "ld" + tcName + ".bin", lcBack = Path.GetTempFileName();
            string lcSource = BinaryFile(out byte[] laBytes);
            OutFolder();
            Stand.Run(Carrier(Stand.Firm, tcUploadport.Replace("FTP", mcFtpport)));
            File.Delete(mcHome + tcOutputlocation + "/" + lcFilename);

            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out _);
            ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, lcSource, lcFilename, loVelmera);
            Assert.Equal("OK", loVelmera.gcErrormessage);
            Assert.Equal(laBytes, File.ReadAllBytes(mcHome + tcOutputlocation + "/" + lcFilename));

            Stand.Run(Carrier(Stand.Firm, tcDownloadport.Replace("FTP", mcFtpport)), "INSERT INTO saldconstants VALUES ('127.0.0.9', '', '', '', 0)");
            loVelmera = Stand.Login(false, "", out _);
            ftpservertransfer.WebRequestput.Serverfiledownload("", (tcOutputlocation + "/" + lcFilename).TrimStart('/'), "", lcBack, loVelmera);
            Assert.Equal("OK", loVelmera.gcErrormessage);
            Assert.Equal(laBytes, File.ReadAllBytes(lcBack));
        }

        [Fact]
        public void AFirmOfTheConstantsUploadsToItsSecondServerToo()
        {
            string lcSource = BinaryFile(out byte[] laBytes), lcBack = Path.GetTempFileName();
            OutFolder();
            File.Delete(mcHome + "/out/ldsecond.bin");
            File.Delete(mcHome + "/ldsecond.bin");
            Stand.Run(Carrier("031001", mcFtpport), "INSERT INTO saldconstants VALUES ('0', '" + mcHost + "', '" + mcUser + "', '" + mcPassword + "', 999)");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out _, null, "031001");

            ftpservertransfer.WebRequestput.Serverfileupload("/out", lcSource, "ldsecond.bin", loVelmera);

            Assert.Equal("OK", loVelmera.gcErrormessage);
            Assert.Equal(laBytes, File.ReadAllBytes(mcHome + "/out/ldsecond.bin"));
            Assert.False(File.Exists(mcHome + "/ldsecond.bin"));

            // its download by the carrier's plain FTP port goes by FTP
            loVelmera = Stand.Login(false, "", out _, null, "031001");
            ftpservertransfer.WebRequestput.Serverfiledownload("", "out/ldsecond.bin", "", lcBack, loVelmera);
            Assert.Equal("OK", loVelmera.gcErrormessage);
            Assert.Equal(laBytes, File.ReadAllBytes(lcBack));
        }

        [Fact]
        public void RefusalsNameTheirReason()
        {
            string lcSource = BinaryFile(out _);
            Stand.Run(Carrier(Stand.Firm, "0"));
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out _);
            ftpservertransfer.WebRequestput.Serverfileupload("", lcSource, "ld.bin", loVelmera);
            Assert.Equal("No server , based on this firmnumber", loVelmera.gcErrormessage);
            ftpservertransfer.WebRequestput.Serverfiledownload("", "ld.bin", "", lcSource, loVelmera);
            Assert.Equal("No server , based on this firmnumber", loVelmera.gcErrormessage);

            Stand.Run(Carrier("031001", "22"));
            loVelmera = Stand.Login(false, "", out _, null, "031001");
            ftpservertransfer.WebRequestput.Serverfiledownload("", "ld.bin", "", lcSource, loVelmera);
            Assert.Equal("Error on connecting to FTP: UnlockComponent: the unlock code is not valid.", loVelmera.gcErrormessage);
            ftpservertransfer.WebRequestput.CopyFileusingSFTP("", lcSource, "ld.bin", 22, mcHost, mcUser, mcPassword, loVelmera);
            Assert.Equal("could connect to SFTP", loVelmera.gcErrormessage);
        }
    }
}
