using System;
using System.Net;

namespace ClearTaxpayerData
{
    /// <summary>
    /// Reads the published product version file over HTTP. The one-argument form only checks
    /// that the address answers; the other forms fetch the version that follows the product
    /// version name in that file.
    /// </summary>
    class GetWebProductVersion
    {
        public bool blnInternetConnAvailable = false;
        public string ErrorMessage = "";
        public string strWebProductVersion = "";
        public bool blnValidWebVersion = false;

        public GetWebProductVersion(string path)   // constructor
        {
            try
            {
                WebRequest request = WebRequest.Create(path);
                using (WebResponse response = request.GetResponse())
                {
                    blnInternetConnAvailable = true;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
            }
        }

        public GetWebProductVersion(string path, string productVersionName)
            : this(path, productVersionName, false)
        {
        }

        public GetWebProductVersion(string path, string productVersionName, bool blnVerbose)
        {
            try
            {
                string strVersionFile;
                using (WebClient client = new WebClient())
                {
                    strVersionFile = client.DownloadString(path);
                }
                blnInternetConnAvailable = true;

                // The version is what follows the name on the first line that holds it,
                // e.g. "Clear TaxPayer Data Version 1.0 (12/10)" gives "1.0 (12/10)".
                foreach (string line in strVersionFile.Split('\n'))
                {
                    int index = line.IndexOf(productVersionName);
                    if (index >= 0)
                    {
                        strWebProductVersion = line.Substring(index + productVersionName.Length).Trim();
                        blnValidWebVersion = true;
                        return;
                    }
                }
                ErrorMessage = "Product version name not found in the version file.";
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
            }

            if (blnVerbose)
            {
                ErrorMessage += "\nAddress: " + path + "\nLooked for: " + productVersionName;
            }
        }
    }
}
