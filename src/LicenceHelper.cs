/*
 * Reads hardware identifiers through WMI queries for licence checks. Every query error is
 * swallowed, so callers get an empty list or "N/A" rather than an exception. The disk serial
 * lookup falls back through several sources before giving up and caps the result at 20 characters.
 */
namespace CYBEREL.Common.Lib.Helpers {
    using System;
    using System.Collections.Generic;
    using System.Management;
    using System.Text.RegularExpressions;
    /// <summary>
    /// nastroje pro kontrolu licence
    /// </summary>
    public class LicenceHelper {
        /// <summary>
        /// precte WMI informace ze zadane tabulky
        /// </summary>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        static public List<string> getWMI(string table, string field) {
            List<string> ret = new List<string>();
            try {
                // The table name is joined straight into the WQL text, so any name other than
                // letters, digits and underscores returns an empty list without a query.
                if (!Regex.IsMatch(table, @"^[A-Za-z0-9_]+$"))
                    return ret;
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher("SELECT * FROM " + table);
                foreach (ManagementObject oReturn in oSearcher.Get()) {
                    // A missing field or a null value throws here; the catch then returns only the
                    // rows read before it.
                    ret.Add(oReturn[field].ToString().Trim());
                }
            } catch {
            }
            return ret;
        }
        /// <summary>
        /// ziska sn pevneho disku
        /// na VirtualPC je to prazdne
        /// </summary>
        /// <returns></returns>
        static public string getHDDSerialNumber() {
            try {
                string lRet = "";
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                foreach (ManagementObject oReturn in oSearcher.Get()) {
                    // Only the first physical medium is used; an empty serial moves on to the
                    // fallbacks.
                    lRet = oReturn["SerialNumber"].ToString().Trim();
                    break;
                }
                if (string.IsNullOrEmpty(lRet)) {
                    oSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                    foreach (ManagementObject oReturn in oSearcher.Get()) {
                        lRet = oReturn["SerialNumber"].ToString().Trim();
                        break;
                    }
                }
                // The install date is the last source before "N/A", used when both serials are
                // empty.
                if (string.IsNullOrEmpty(lRet)) {
                    oSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                    foreach (ManagementObject oReturn in oSearcher.Get()) {
                        lRet = oReturn["InstallDate"].ToString().Trim();
                        break;
                    }
                }
                if (string.IsNullOrEmpty(lRet)) lRet = "N/A";
                // For example, a 25-character serial keeps its first 20 characters, while "N/A"
                // passes unchanged.
                if (lRet.Length > 20)
                    lRet = lRet.Substring(0, 20);
                return lRet;
            } catch {
                return "N/A"; 
            }
        }
        /// <summary>
        /// ziska sn cpu
        /// </summary>
        /// <returns></returns>
        static public string getCPUSerialNumber() {
            try {
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                foreach (ManagementObject oReturn in oSearcher.Get()) {
                    // Only the first processor is read; a query with no rows returns "N/A".
                    return oReturn["ProcessorId"].ToString().Trim();
                }
                return "N/A";
            } catch {
                return "N/A";
            }
        }
    }
}
