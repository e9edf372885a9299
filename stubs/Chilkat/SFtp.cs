// Stand-in for Chilkat's SFtp component (a licensed product that can't be had here): the members that src/ calls.
// Its licence check UnlockComponent always refuses, and, as with the real component while it is locked,
// every other call fails with that reason in LastErrorText.
using System;

namespace Chilkat
{
    public class SFtp : IDisposable
    {
        private const string mcLocked = "The component is not unlocked: UnlockComponent refused the unlock code.";

        public string LastErrorText { get; private set; } = string.Empty;
        public int ConnectTimeoutMs { get; set; }
        public int IdleTimeoutMs { get; set; }

        public bool UnlockComponent(string tcUnlockCode)
        {
            LastErrorText = "UnlockComponent: the unlock code is not valid.";
            return false;
        }

        private bool Locked()
        {
            LastErrorText = mcLocked;
            return false;
        }

        public bool Connect(string tcHostname, int tnPort) => Locked();
        public bool AuthenticatePw(string tcLogin, string tcPassword) => Locked();
        public bool InitializeSftp() => Locked();
        public bool DownloadFileByName(string tcRemotePath, string tcLocalPath) => Locked();
        public bool UploadFile(string tcHandle, string tcLocalPath) => Locked();
        public bool CloseHandle(string tcHandle) => Locked();

        public string OpenFile(string tcRemotePath, string tcAccess, string tcCreateDisposition)
        {
            Locked();
            return null;
        }

        public void Dispose()
        {
        }
    }
}
