using System;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Net;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// Helper with helper functions for work with Web
    /// </summary>
    public class WebHelper
    {
        
        /// <summary>
        /// http get request
        /// </summary>
        /// <param name="url">url of web resource</param>
        /// <returns>response as text</returns>
        public static string getPage(string url)
        {
            // On any failure the exception message is returned in place of the page text, so
            // nothing is thrown to the caller.
            try
            {
                WebRequest req = WebRequest.Create(url);
                WebResponse resp = req.GetResponse();
                Stream stream = resp.GetResponseStream();
                // The body is always read as UTF-8, whatever charset the response declares.
                Encoding encode = Encoding.GetEncoding("utf-8");
                // Pipes the stream to a higher level stream reader with the required encoding format.   
                StreamReader readStream = new StreamReader(stream, encode);
                // Returns the html from stream
                string result = readStream.ReadToEnd();
                // The reader is closed before the response, because closing it also closes the
                // response stream.
                readStream.Close();
                resp.Close();
                return result;
            }
            catch (Exception e)
            {
                return e.Message;
            }

        }
        
    }
}
