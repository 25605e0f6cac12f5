namespace CYBEREL.Common.Lib.Helpers {
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.IO;
    using System.Collections.Generic;

    /// <summary>
    /// pomocna trida pro validaci XML dokumentu.
    /// </summary>
    public class XmlHelper {
        /// <summary>
        /// Errors of the last validation on this thread; each thread has its own.
        /// </summary>
        [ThreadStatic]
        private static string _errs = "";
        /// <summary>
        /// errors veskere operace
        /// </summary>
        static public string Errors { get { return _errs; } }
        /// <summary>
        /// Moznosti validace a navratove hodnoty
        /// </summary>
        [Flags]
        public enum Validation {
            // nelze kombinovat, pouze volat samotne.
            /// <summary>
            /// neprovadi se validace, vraci se pouze nacteny dokument
            /// </summary>
            None = 0,

            // vetsina nasledujicich lze k sobe kombinovat, ale pokud se pouziji kombinace, ktere nemaji integritu s navratovym typem, metoda padne!
            /// <summary>
            /// Validace celeho dokumentu od korenoveho elementu (bez FirstSchemaOnly)
            /// </summary>
            StartAtRoot = 1,
            /// <summary>
            /// Validuje pouze elementy v namespace prvniho schematu v settings.Schemas
            /// a vraci dokument od prvniho elementu v tomto namespace.
            /// </summary>
            FirstSchemaOnly = 2,
            /// <summary>
            /// Validuje vsechny sourozenecke elementy v namespace a vraci jejich nadrazeny element.
            /// </summary>
            AllSiblings = 4,
            /// <summary>
            /// Vrati NULL, pokud je validace v poradku, hodi CHYBU pokud validace selze.
            /// </summary>
            NullReturn = 8,
            /// <summary>
            /// pokud se tato hodnota pouzije, metoda ValidateXML vrati cely nacteny XmlDocument.
            /// </summary>
            FullReturn = 16,
            /// <summary>
            /// vraci nadrazeny element prvniho elementu v namespace.
            /// </summary>
            NamespaceParentReturn = 32,
            /// <summary>
            /// vyhodi chybu, pokud neni nalezen element v namespace; jinak se v tomto pripade vraci null.
            /// </summary>
            DemandNamespace = 64,
            /// <summary>
            /// zmaze zkontrolovany soubor pokud je vstupni typ filename
            /// </summary>
            Delete = 256,

            /// <summary>
            /// zmaze zkontrolovany soubor pokud je vstupni typ filename a validace byla v poradku
            /// </summary>
            /// <remarks>lepsi pouzit takovou kombinaci jako:
            /// ValidateXML(fileName, new XmlReaderSettings(), XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.DeleteIfNoErr);
            /// jelikoz maze jen pokud je kontrola v poradku, jinak chyba a vraci cestu.</remarks>
            DeleteIfNoErr = 128
        }


        /// <summary>
        /// Metoda slouzi k validaci xml souboru, input je cesta ke xml souboru ke zkontrolovani
        /// </summary>
        /// <param name="xmlPath">cesta xml souboru</param>
        /// <param name="sett">bezne XMLReaderSettings(vcetne schemas, validation,...),
        /// za element Validation.FirstSchemaOnly zacnu hledat prvni element v
        /// namespace ulozenem na prvni pozici v settings.Schemas</param>
        /// <returns>XMLDocument - vraci xml dokument od prvniho elementu v namespace do validnich konci (rozsah urceny definovanym Validation) - navratova hodnota pro Validation.NullReturn je NULL!
        /// (pokud nejsou nalezeny ani zadne sourozenecke uzly, v tomto pripade null)</returns>
        static public XmlDocument ValidateXML(string xmlPath, XmlReaderSettings sett) {
            // Defaults to FirstSchemaOnly, validating only the first schema's namespace.
            return ValidateXML(xmlPath, sett, Validation.FirstSchemaOnly);
        }
        /// <summary>
        /// Metoda slouzi k validaci xml souboru, input je XMLReader
        /// </summary>
        /// <param name="inputReader">XMLReader</param>
        /// <param name="sett">bezne XMLReaderSettings(vcetne schemas, validation,...),
        /// za element Validation.FirstSchemaOnly zacnu hledat prvni element v
        /// namespace ulozenem na prvni pozici v settings.Schemas</param>
        /// <returns>XMLDocument - vraci xml dokument od prvniho elementu v namespace do validnich konci (rozsah urceny definovanym Validation) - navratova hodnota pro Validation.NullReturn je NULL!
        /// (pokud nejsou nalezeny ani zadne sourozenecke uzly, v tomto pripade null)</returns>
        static public XmlDocument ValidateXML(XmlReader inputReader, XmlReaderSettings sett) {
            return ValidateXML(inputReader, sett, Validation.FirstSchemaOnly);
        }
        /// <summary>
        /// Metoda slouzi k validaci xml souboru, input je XMLDocument
        /// </summary>
        /// <param name="inputDoc">XMLDocument pro kontrolu</param>
        /// <param name="sett">bezne XMLReaderSettings(vcetne schemas, validation,...),
        /// za element Validation.FirstSchemaOnly zacnu hledat prvni element v
        /// namespace ulozenem na prvni pozici v settings.Schemas</param>
        /// <returns>XMLDocument - vraci xml dokument od prvniho elementu v namespace do validnich konci (rozsah urceny definovanym Validation) - navratova hodnota pro Validation.NullReturn je NULL!
        /// (pokud nejsou nalezeny ani zadne sourozenecke uzly, v tomto pripade null)</returns>
        static public XmlDocument ValidateXML(XmlDocument inputDoc, XmlReaderSettings sett) {
            return ValidateXML(inputDoc, sett, Validation.FirstSchemaOnly);
        }




        /// <summary>
        /// Metoda slouzi k validaci xml souboru, input je cesta ke xml souboru ke zkontrolovani
        /// </summary>
        /// <param name="xmlPath">cesta xml souboru</param>
        /// <param name="sett">bezne XMLReaderSettings(vcetne schemas, validation,...),
        /// za element Validation.FirstSchemaOnly zacnu hledat prvni element v
        /// namespace ulozenem na prvni pozici v settings.Schemas</param>
        /// <param name="type">Validation je neco jako odstupnovani vystupu</param>
        /// <returns>XMLDocument - vraci xml dokument od prvniho elementu v namespace do validnich konci (rozsah urceny definovanym Validation) - navratova hodnota pro Validation.NullReturn je NULL!
        /// (pokud nejsou nalezeny ani zadne sourozenecke uzly, v tomto pripade null)</returns>
        static public XmlDocument ValidateXML(string xmlPath, XmlReaderSettings sett, Validation type) {
            try {
                // The reader is closed by innerValidateXML before this finally runs, so the file
                // can be deleted.
                return innerValidateXML(System.Xml.XmlReader.Create(xmlPath), null, sett, type);
            } finally {
                // Delete removes the file whether validation passed or threw.
                if ((type & Validation.Delete) == Validation.Delete)
                    File.Delete(xmlPath);
                // Relies on _errs from this call, which a failed load fills too.
                if ((type & Validation.DeleteIfNoErr) == Validation.DeleteIfNoErr && string.IsNullOrEmpty(_errs))
                    File.Delete(xmlPath);
            }
        }
        /// <summary>
        /// Metoda slouzi k validaci xml souboru, input je XMLDocument
        /// </summary>
        /// <param name="xmlDoc">XML dokument, ktery chci ke validaci</param>
        /// <param name="sett">bezne XMLReaderSettings(vcetne schemas, validation,...),
        /// za element Validation.FirstSchemaOnly zacnu hledat prvni element v
        /// namespace ulozenem na prvni pozici v settings.Schemas</param>
        /// <param name="type">Validation je neco jako odstupnovani vystupu</param>
        /// <returns>XMLDocument - vraci xml dokument od prvniho elementu v namespace do validnich konci (rozsah urceny definovanym Validation) - navratova hodnota pro Validation.NullReturn je NULL!
        /// (pokud nejsou nalezeny ani zadne sourozenecke uzly, v tomto pripade null)</returns>
        static public XmlDocument ValidateXML(XmlDocument xmlDoc, XmlReaderSettings sett, Validation type) {
            // Re-read from OuterXml so the document given by the caller is not consumed; it is
            // also returned for FullReturn.
            return innerValidateXML(System.Xml.XmlReader.Create(new StringReader(xmlDoc.OuterXml)), xmlDoc, sett, type);
        }
        /// <summary>
        /// Metoda slouzi k validaci xml souboru, input je XMLReader
        /// </summary>
        /// <param name="inputReader">XMLReader, ktery chci k validaci</param>
        /// <param name="sett">bezne XMLReaderSettings(vcetne schemas, validation,...),
        /// za element Validation.FirstSchemaOnly zacnu hledat prvni element v
        /// namespace ulozenem na prvni pozici v settings.Schemas</param>
        /// <param name="type">Validation je neco jako odstupnovani vystupu</param>
        /// <returns>XMLDocument - vraci xml dokument od prvniho elementu v namespace do validnich konci (rozsah urceny definovanym Validation) - navratova hodnota pro Validation.NullReturn je NULL!
        /// (pokud nejsou nalezeny ani zadne sourozenecke uzly, v tomto pripade null)</returns>
        static public XmlDocument ValidateXML(XmlReader inputReader, XmlReaderSettings sett, Validation type) {
            return innerValidateXML(inputReader, null, sett, type);
        }
        /// <summary>
        /// metoda, ktera zvaliduje xml a vrati jeho cast podle zadaneho typu
        /// </summary>
        /// <param name="inputReader"></param>
        /// <param name="ret"></param>
        /// <param name="sett"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        static private XmlDocument innerValidateXML(XmlReader inputReader, XmlDocument ret, XmlReaderSettings sett, Validation type) {
            // Captured before the reader may be replaced below, so the error message can still
            // name the source.
            string tmpBaseUri = inputReader.BaseURI;
            // Reset for every call; errors gathered through the validation handler are collected
            // here.
            _errs = "";
            Dictionary<string, string> schemaInfo;
            try {
                try {
                    if (ret == null) {
                        //nactu XMLDocument pro navratovou hodnotu a reader vytvorim znovu z jeho obsahu
                        ret = new XmlDocument();
                        // The input is read fully into a document, then a fresh reader is made
                        // from its text, so validation and return value see the same content.
                        ret.Load(inputReader);
                        inputReader.Close();
                        inputReader = System.Xml.XmlReader.Create(new StringReader(ret.OuterXml));
                    }
                    //pri Validation.None se vraci nacteny dokument bez validace
                    if (type == Validation.None) {
                        // None must be passed alone; any other bit skips this early return.
                        return ret;
                    }
                    schemaInfo = internalValidateXML(inputReader, sett, type);
                } catch (OutOfMemoryException oex) {
                    // Out-of-memory is passed on as is rather than wrapped as a load error.
                    throw oex;
                } catch (Exception ex) {
                    // Validation problems are not thrown here; they go to _errs and are checked
                    // after loading. A load failure is noted there too.
                    _errs += ex.Message + "\n";
                    throw new Exception("Validace dokumentu se nezdarila: XML se nepodarilo nacist (nejedna se o XML dokument)", ex);
                }
            } finally {
                inputReader.Close();
            }

            if (string.IsNullOrEmpty(_errs)) {
                if ((type & Validation.NullReturn) == Validation.NullReturn) {
                    return null;
                } else if ((type & Validation.FullReturn) == Validation.FullReturn) {
                    return ret;
                } else if ((type & Validation.FirstSchemaOnly) == Validation.FirstSchemaOnly) {
                    string fragmentXml = ""; XmlNodeList ns = null;
                    // schemaInfo is null when settings hold no schema, and indexing it then
                    // throws.
                    if (string.IsNullOrEmpty(schemaInfo["name"]) || string.IsNullOrEmpty(schemaInfo["namespaceURI"])
                        || (ns = ret.GetElementsByTagName(schemaInfo["name"], schemaInfo["namespaceURI"])).Count == 0)
                        if ((type & Validation.DemandNamespace) == Validation.DemandNamespace) {
                            _errs += "Hledana namespace v xml souboru nenalezena!";
                            throw new Exception("Hledana namespace v xml souboru nenalezena!");
                        } else
                            return null;
                    // With AllSiblings or NamespaceParentReturn the parent of the first matching
                    // element is returned, siblings included.
                    if ((type & (Validation.AllSiblings | Validation.NamespaceParentReturn)) != 0)
                        fragmentXml = ns[0].ParentNode.OuterXml;
                    else
                        fragmentXml = ns[0].OuterXml;
                    ret = new XmlDocument();
                    ret.LoadXml(fragmentXml);//nacteny fragment nema xml deklaraci, proto se prida
                    // Empty standalone argument means the declaration has no standalone attribute.
                    // The whole document, returned as the parent of its root, keeps its own.
                    if (!(ret.FirstChild is XmlDeclaration))
                        ret.InsertBefore(ret.CreateXmlDeclaration("1.0", "utf-8", ""), ret.DocumentElement);
                    return ret;
                } else {
                    return ret;
                }
            } else {
                throw new Exception("Validace dokumentu " + (string.IsNullOrEmpty(tmpBaseUri) ? "" : " " + tmpBaseUri) + " se nezdarila: " + _errs);
            }
        }
        /// <summary>
        /// Metoda, ktera overi validitu XML dokumentu oproti schematum
        /// v sett.Schemas
        /// </summary>
        /// <param name="inputReader">vstupni reader</param>
        /// <param name="sett">settings pro validaci (musi obsahovat alespon jedno schema)</param>
        /// <param name="type">urcuje, zda se validuje cely dokument, nebo jen elementy
        /// v namespace prvniho schematu (Validation.FirstSchemaOnly, Validation.AllSiblings)</param>
        /// <returns>jmeno a namespace prvniho nalezeneho elementu v namespace prvniho schematu,
        /// null pokud settings neobsahuji zadne schema</returns>
        static private Dictionary<string, string> internalValidateXML(XmlReader inputReader, XmlReaderSettings sett, Validation type) {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            ret.Add("name", "");
            ret.Add("namespaceURI", "");

            // Without FirstSchemaOnly the whole document is validated from the root.
            if ((type & Validation.FirstSchemaOnly) != Validation.FirstSchemaOnly) {
                //standartni validace celeho dokumentu
                try {
                    sett.ValidationType = ValidationType.Schema;
                    // Removed before it is added, so settings used again hold the handler once.
                    sett.ValidationEventHandler -= new ValidationEventHandler(lValReader_ValidationEventHandler);
                    sett.ValidationEventHandler += new ValidationEventHandler(lValReader_ValidationEventHandler);
                    inputReader = System.Xml.XmlReader.Create(inputReader, sett);
                    internalValidateXML(inputReader);
                } finally {
                    inputReader.Close();
                }

            } else {
                //POUZE 1. NAMESPACE, OSTATNI SE PRESKOCI
                try {

                    XmlSchema mSchema = null;
                    // Only the first schema in the set is used; order is whatever the schema set
                    // yields.
                    foreach (XmlSchema xs in sett.Schemas.Schemas()) {
                        mSchema = xs; break;
                    }
                    if (mSchema == null)
                        return null;
                    int mDepth = -1;
                    while (inputReader.Read()) {
                        // slouzi k vyhledani s jakou namespace pracuji a kde zacat spoustet nacitani xml doc
                        if (inputReader.NamespaceURI == mSchema.TargetNamespace) {
                            mDepth = inputReader.Depth;
                            ret["name"] = inputReader.LocalName;
                            ret["namespaceURI"] = inputReader.NamespaceURI;
                            break;
                        }
                    }
                    if (mDepth != -1) {
                        // ReadOuterXml moves to the next sibling, so the loop covers consecutive
                        // nodes at the same depth until the depth changes.
                        while (!inputReader.EOF && mDepth == inputReader.Depth) {
                            // Whitespace, comments and other nodes between the elements are passed over.
                            if (inputReader.NodeType != XmlNodeType.Element) {
                                inputReader.Read();
                                continue;
                            }

                            sett.ValidationType = ValidationType.Schema;
                            sett.ValidationEventHandler -= new ValidationEventHandler(lValReader_ValidationEventHandler);
                            sett.ValidationEventHandler += new ValidationEventHandler(lValReader_ValidationEventHandler);


                            // Each element is validated on its own, so anything outside it is
                            // never checked.
                            XmlReader nextRd = XmlReader.Create(new StringReader(inputReader.ReadOuterXml()), sett);
                            internalValidateXML(nextRd);
                            if ((type & Validation.AllSiblings) != Validation.AllSiblings)
                                break;
                        }
                    }
                } finally {
                    inputReader.Close();
                }
            }
            return ret;
        }
        /// <summary>
        /// interni nacteni xml reader
        /// </summary>
        /// <param name="reader"></param>
        static private void internalValidateXML(XmlReader reader) {
            // Reading to the end is what triggers validation events; nothing else is done with the
            // content.
            while (reader.Read()) { }
            reader.Close();
        }
        /// <summary>
        /// validace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void lValReader_ValidationEventHandler(object sender, ValidationEventArgs e) {
            // Warnings also land here, so a warning alone makes validation fail.
            _errs += e.Message + "\n";
        }




    }
}
