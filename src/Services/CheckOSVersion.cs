/*
 * Reads the Windows product name from the local machine registry and returns its second
 * space-separated word, so "Windows 10 Pro" gives "10".
 */
using Microsoft.Win32;

using System.Linq;

namespace PU.Services
{
    class CheckOSVersion
    {
        public CheckOSVersion()
        {

        }

        public string Windows()
        {
            var ret = "";


            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                ret = (key.GetValue("ProductName").ToString().Split(' ').ToList())[1].ToString();
            }


            return ret;
        }

    }
}
