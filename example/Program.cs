/*
 * Main reads three paths from its arguments: a module configuration, an input XML document and a
 * stylesheet. The configuration fills parameters and XPath filters, and the filters run over the
 * loaded input. Each parameter then goes to the transform, and the result is printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace CYBEREL.Common.Lib.Helpers.Example
{
    /// <summary>
    /// Filtruje vstupni XML podle konfigurace modulu a prevede ho stylesheetem s argumenty z konfigurace.
    /// Pouziti: Example.exe module.xml input.xml transform.xsl
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            Dictionary<string, object> configArgs = new Dictionary<string, object>();
            XPathFilters filters = new XPathFilters();
            ModuleConfigHelper.parseConfig(args[0], configArgs, filters);

            XmlDocument input = new XmlDocument();
            input.Load(args[1]);
            // The filters act on the loaded document before it is handed to the transform.
            filters.Process(input.CreateNavigator());

            XsltArgumentList arguments = new XsltArgumentList();
            foreach (KeyValuePair<string, object> arg in configArgs)
                arguments.AddParam(arg.Key, "", arg.Value);

            // Convert's result is used as a file path, so the file is read out and then deleted.
            string output = XsltHelper.Convert(input, arguments, XmlReader.Create(args[2]));
            Console.WriteLine(File.ReadAllText(output));
            File.Delete(output);
        }
    }
}
