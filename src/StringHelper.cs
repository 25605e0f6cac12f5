using System;

namespace CYBEREL.Common.Lib.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// Rozdeli text podle oddelovacu, prazdne casti zustavaji, napr. "name\domain" dava [name, domain].
        /// </summary>
        public static string[] SplitString(string text, string[] separators)
        {
            return text.Split(separators, StringSplitOptions.None);
        }
    }
}
