using System;
using System.Net;
using Microsoft.Win32;
using WebClient = GalreLio.WebClient;


namespace API_My_Device
{
    public partial class GalreLio
    {

        // RSA
        protected String Encrypt_password(String s_password)
        {
            String publicKey = WebClient.WebRequestDownloadContent(s_Host, 10000);

            publicKey = publicKey.Replace("-----BEGIN PUBLIC KEY-----", "")
                .Replace("-----END PUBLIC KEY-----", "").Replace(" ", "").Replace(Environment.NewLine, "").Replace("\n", "");

            String s_encrypt = "";
            if(!String.IsNullOrEmpty(publicKey))
            {
                s_encrypt = RSAEncryptBase64.Encrypt(s_password, publicKey);
            }

            return s_encrypt;
        }

        /// <summary>
        /// Read specified registry value
        /// </summary>
        /// <param name="hKey">Parent Key, e.g. RegistryHive.LocalMachine</param>
        /// <param name="sRegPath">Registry path, e.g.: SOFTWARE\\MICROSOFT\\Windows NT\\CurrentVersion</param>
        /// <param name="sValueName">Specified value name, e.g.: CurrentVersion</param>
        /// <param name="hKeyView">Determine return value should be 64bit or 32bit</param>
        /// <returns>String/Int/Binary, based on value type, null if Key or Value not found</returns>
        public static Object RegistryReadValue(RegistryHive hKey, String sRegPath, String sValueName, RegistryView hKeyView = RegistryView.Default)
        {
            try//read from reg
            {
                RegistryKey _key = RegistryKey.OpenBaseKey(hKey, hKeyView);
                _key = _key.OpenSubKey(sRegPath, false);

                if (_key != null)
                {
                    return _key.GetValue(sValueName, null);
                }
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Write specified value to registry
        /// </summary>
        /// <param name="hKey">Parent Key, e.g. RegistryHive.LocalMachine</param>
        /// <param name="sRegPath">Registry path. Any missing parent key will be created, e.g.: SOFTWARE\\MICROSOFT\\Windows NT\\CurrentVersion</param>
        /// <param name="sValueName">Specified value name, e.g.: CurrentVersion. Will be created if doesn't exist</param>
        /// <param name="sResult">Value to write, could be string or int (for reg_dword)</param>
        /// <param name="hKeyView">Determine key should be written in 32bit or 64bit depository</param>
        public static void RegistryWriteValue(RegistryHive hKey, String sRegPath, String sValueName, Object sResult, RegistryView hKeyView = RegistryView.Default)
        {
            try
            {
                RegistryKey _key = RegistryKey.OpenBaseKey(hKey, hKeyView);
                _key = _key.CreateSubKey(sRegPath);

                if (_key != null)
                {
                    _key.SetValue(sValueName, sResult);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
