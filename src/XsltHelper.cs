using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections.Generic;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// Static helper that compiles XSLT stylesheets with their xsl:include elements inlined from
    /// caller-supplied providers, and runs the transformation into a temporary file.
    /// </summary>
    public class XsltHelper
    {
        /// <summary>
        /// List of include hrefs that no provider could resolve in this thread's last XsltInclude
        /// call. Each thread has its own, so concurrent transformations keep their entries apart.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        [ThreadStatic]
        public static List<string> Unresolved = new List<string>();

        /// <summary>
        /// Metoda slouzici k vyhledani v. externich souboru pro include.
        /// </summary>
        /// <param name="includeFileName">Jmeno souboru k vyhledani.</param>
        /// <returns>Vrati null, pokud neni soubor nalezen.</returns>
        public delegate string ResourceProvider(string includeFileName);

        /// <summary>
        /// Loads the stylesheet into a DOM and replaces each xsl:include whose href a provider
        /// resolves with the children of the returned document's root. The href is handed to the
        /// providers as it stands, with no path resolution. Unresolved hrefs are collected in
        /// Unresolved. Includes with an empty href are left in place for the compiler.
        /// </summary>
        public static XslCompiledTransform XsltInclude(XmlReader transXml, List<ResourceProvider> includeFilesProvider)
        {
            //Zajisteni predani vsech existujicich tezadavku
            // A new list for this thread, which may not have one yet.
            Unresolved = new List<string>();
            //doclady XML, slouzi pro transformaci
            XmlDocument xmlDocStep = new XmlDocument();
            // The whole stylesheet must be loaded into a DOM, because include elements are
            // replaced in place before compiling.
            xmlDocStep.Load(transXml);

            // With no providers, every include stays in the stylesheet and Unresolved stays empty.
            if (includeFilesProvider.Count > 0)
            {
                //pridani nazevi prostoru pro zvaliodani korenoveho elementu v XML dokumentech
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDocStep.NameTable);
                // The prefix here is only for this query; it matches stylesheets whatever prefix
                // they bind to the XSLT namespace.
                nsmgr.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");

                // Selekce vsech externich odkazu v XSLT <xsl:include />
                XmlNodeList includeElements = xmlDocStep.SelectNodes("//xsl:include", nsmgr);

                //dokument jako retezec, obsah externiho souboru
                string externalDoc = "";

                // SelectNodes returns a snapshot list, so removing the include element below does
                // not disturb this loop.
                foreach (XmlNode External in includeElements)
                {
                    XmlAttribute extHref = External.Attributes["href"];
                    //pokud je policko href vyplnene = je tam napsan soubor k vypsani
                    if (!string.IsNullOrEmpty(extHref.Value))
                    {
                        // Providers are tried in list order, and the first one that returns a
                        // non-empty string wins. Null entries are skipped.
                        foreach (ResourceProvider ext in includeFilesProvider)
                        {
                            if (ext != null)
                            {
                                //vyber externiho souboru
                                if (!string.IsNullOrEmpty(externalDoc = ext(extHref.Value)))
                                {
                                    // Later providers are not asked once one has supplied the
                                    // content.
                                    break;
                                }
                            }
                        }
                        // pokud nebyli externi XSL soubory nalezeny, tak prejdi na dalsi soubor a prida tento do chyboveho seznamu
                        if (string.IsNullOrEmpty(externalDoc))
                        {
                            // The include element stays in the document, and Convert then returns
                            // null instead of transforming.
                            Unresolved.Add(extHref.Value);
                        }
                        else
                        {
                            //nahrani externiho dokumentu do XmlDOM objektu
                            XmlDocument externalXml = new XmlDocument();
                            // A null resolver keeps the included text from fetching external DTDs
                            // or entities while it is parsed.
                            externalXml.XmlResolver = null;
                            // The provider's return value is treated as XML text, not as a path.
                            // Malformed content throws an XmlException.
                            externalXml.LoadXml(externalDoc);

                            // vytvoreni a pridani fragmentu do XML dokumentu
                            // A fragment lets all children of the included root be inserted in one
                            // step, at the include's position.
                            XmlDocumentFragment reference = xmlDocStep.CreateDocumentFragment();
                            // Only the content of the included root is kept; its own element and
                            // attributes are dropped. Namespace declarations on that root are not
                            // carried over with it.
                            reference.InnerXml = externalXml.DocumentElement.InnerXml;
                            // Inserting before the include and then removing it keeps the included
                            // templates at the same point in the stylesheet's order.
                            xmlDocStep.DocumentElement.InsertBefore(reference, External);
                            xmlDocStep.DocumentElement.RemoveChild(External);
                        }
                    }
                }
            }

            //prelozeni vstupu XML dokumentem a pridanim fragmentu
            XslCompiledTransform transDoc = new XslCompiledTransform();
            // If includes are still present here, the compiler resolves them itself against the
            // stylesheet's base URI. One that the providers missed leaves the stylesheet
            // unloaded, so that Convert returns null rather than failing in the compiler.
            if (Unresolved.Count == 0)
                transDoc.Load(xmlDocStep);

            return transDoc;
        }

        /// <summary>
        /// Transforms into a newly created temporary file and returns its path; the caller must
        /// delete that file. Returns null if any include was unresolved. The input reader is always
        /// closed, even on failure.
        /// </summary>
        public static string Convert(XmlReader inputXml, XsltArgumentList arguments, XmlReader transXml, List<ResourceProvider> includeFilesProvider)
        {
            string strOutput = "";
            try
            {
                // GetTempFileName creates an empty file; it is deleted again when null is returned
                // below.
                strOutput = System.IO.Path.GetTempFileName();
            }
            catch (Exception ex)
            {
                // The temp folder may be full or inaccessible; the original error is kept as the
                // inner exception.
                throw new Exception("Nepodarilo se vytvorit docasny soubor, neni plna slozka Windows\\temp?", ex);
            }
            //vytvoreni instance XmlWriter, slouzici k vypsani hodnot do souboru
            XmlWriter outFile = new XmlTextWriter(strOutput, null);

            // The finally block closes both input and output, on the null return and on exceptions
            // alike.
            try
            {
                // Inlining runs before the transform, so Unresolved holds only this stylesheet's
                // misses.
                XslCompiledTransform transDoc = XsltInclude(transXml, includeFilesProvider);
                if (Unresolved.Count > 0)
                {
                    // The empty temporary file created above is closed and deleted on this path.
                    outFile.Close();
                    System.IO.File.Delete(strOutput);
                    return null;
                }
                //vyvola XSL transformaci
                transDoc.Transform(inputXml, arguments, outFile);
            }
            finally
            {
                //Ukonci instanci pristupu k XML souboru
                inputXml.Close();

                //Ukonci instanci pristupu k XmlDcoumentu
                outFile.Close();
            }
            // The writer is already closed in the finally block, so the file is complete before
            // the path is returned.
            return strOutput;
        }

        /// <summary>
        /// Overload that takes the stylesheet's name together with providers for it. When no
        /// provider answers, null is returned without transforming.
        /// </summary>
        public static string Convert(XmlReader inputXml, XsltArgumentList arguments, string transformation, List<ResourceProvider> transFileProvider, List<ResourceProvider> includeFilesProvider)
        {
            string transText = null;
            foreach (ResourceProvider transProvider in transFileProvider)
            {
                if (transProvider != null)
                {
                    // Providers are asked in order; the first non-empty answer is the stylesheet.
                    if (!string.IsNullOrEmpty(transText = transProvider(transformation)))
                    {
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(transText))
            {
                return null;
            }
            // The provider's answer is parsed as stylesheet XML.
            return Convert(inputXml, arguments, XmlReader.Create(new StringReader(transText)), includeFilesProvider);
        }

        public static string Convert(XmlDocument inputXml, XmlReader transXml, List<ResourceProvider> includeFilesProvider)
        {
            // The document is serialized and reparsed, so the transformation never touches the
            // caller's DOM.
            return Convert(XmlReader.Create(new StringReader(inputXml.OuterXml)), new XsltArgumentList(), transXml, includeFilesProvider);
        }

        public static string Convert(XmlReader inputXml, XmlReader transXml, List<ResourceProvider> includeFilesProvider)
        {
            return Convert(inputXml, new XsltArgumentList(), transXml, includeFilesProvider);
        }

        public static string Convert(XmlDocument inputXml, XsltArgumentList arguments, XmlReader transXml)
        {
            return Convert(XmlReader.Create(new StringReader(inputXml.OuterXml)), arguments, transXml, new List<ResourceProvider>());
        }

        public static string Convert(XmlReader inputXml, XsltArgumentList arguments, XmlReader transXml)
        {
            return Convert(inputXml, arguments, transXml, new List<ResourceProvider>());
        }

        public static string Convert(XmlDocument inputXml, XmlReader transXml)
        {
            return Convert(XmlReader.Create(new StringReader(inputXml.OuterXml)), new XsltArgumentList(), transXml, new List<ResourceProvider>());
        }

        public static string Convert(XmlReader inputXml, XmlReader transXml)
        {
            return Convert(inputXml, new XsltArgumentList(), transXml, new List<ResourceProvider>());
        }

        public static string Convert(XmlDocument inputXml, string transformation, List<ResourceProvider> transFileProvider, List<ResourceProvider> includeFilesProvider)
        {
            return Convert(XmlReader.Create(new StringReader(inputXml.OuterXml)), new XsltArgumentList(), transformation, transFileProvider, includeFilesProvider);
        }

        public static string Convert(XmlReader inputXml, string transformation, List<ResourceProvider> transFileProvider, List<ResourceProvider> includeFilesProvider)
        {
            return Convert(inputXml, new XsltArgumentList(), transformation, transFileProvider, includeFilesProvider);
        }


        public static string Convert(XmlDocument inputXml, XsltArgumentList arguments, string transformation, List<ResourceProvider> transFileProvider)
        {
            return Convert(XmlReader.Create(new StringReader(inputXml.OuterXml)), arguments, transformation, transFileProvider, new List<ResourceProvider>());
        }

        public static string Convert(XmlReader inputXml, XsltArgumentList arguments, string transformation, List<ResourceProvider> transFileProvider)
        {
            return Convert(inputXml, arguments, transformation, transFileProvider, new List<ResourceProvider>());
        }

        public static string Convert(XmlDocument inputXml, string transformation, List<ResourceProvider> transFileProvider)
        {
            return Convert(XmlReader.Create(new StringReader(inputXml.OuterXml)), new XsltArgumentList(), transformation, transFileProvider, new List<ResourceProvider>());
        }

        public static string Convert(XmlReader inputXml, string transformation, List<ResourceProvider> transFileProvider)
        {
            return Convert(inputXml, new XsltArgumentList(), transformation, transFileProvider, new List<ResourceProvider>());
        }

        public static string Convert(XmlDocument inputXml, XsltArgumentList arguments, XmlReader transXml, List<ResourceProvider> includeFilesProvider)
        {
            return Convert(XmlReader.Create(new StringReader(inputXml.OuterXml)), arguments, transXml, includeFilesProvider);
        }


        /// <summary>
        /// Overload that reads the stylesheet from a file name or URI and returns the result as a
        /// document. It deletes the temporary file afterwards. Unresolved includes cannot occur
        /// here, because no providers are passed.
        /// </summary>
        public static XmlDocument Convert(XmlDocument inputXml, string transFileName)
        {
            XmlDocument outputXml = new XmlDocument();
            // A null resolver keeps external DTDs and entities out when the transform output is
            // loaded.
            outputXml.XmlResolver = null;
            string tempFile;
            using (XmlReader transXml = System.Xml.XmlReader.Create(transFileName))
                tempFile = Convert(inputXml, transXml);
            // Load throws if the output is not a single well-formed document, for example plain
            // text output. The temporary file is deleted either way.
            try
            {
                outputXml.Load(tempFile);
            }
            finally
            {
                System.IO.File.Delete(tempFile);
            }
            return outputXml;
        }
    }
}
