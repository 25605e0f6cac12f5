using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Reflection;

namespace CYBEREL.Common.Lib.Helpers
{
    /// <summary>
    /// vlastni serializace/deserializace tridy serializedType pomoci vestaveneho XmlSerializeru
    /// Staticka metoda Validate umozni generovat instanci tridy serializedType
    /// </summary>
    public class XmlHelper<serializedType> : XmlHelper
    {
        public static serializedType Validate(string ConfigFile, params string[] XSDs)
        {
            return Validate(ConfigFile, Validation.StartAtRoot, XSDs);
        }

        /// <summary>
        /// Sestaveni nove instance tridy serializedType z XML popisu (ConfigFile)
        /// validace na zaklade schematu XSD (parametr XSDs)
        /// </summary>
        /// <param name="ConfigFile">XML popis deserializovane tridy serializedType</param>
        /// <param name="XSDs">XML schema popisujici deserializovanou tridu serializedType</param>
        /// <returns>instance tridy serializedType pokud je deserializovani uspesne</returns>
        public static serializedType Validate(string ConfigFile, Validation type, params string[] XSDs)
        {
            if (!File.Exists(ConfigFile))
            {
                // A missing base file yields default(serializedType) without any fragments being
                // read.
                return default(serializedType);
            }
            
            // deserializace source souboru 
            // duvod: nebude nutny update properties v konfiguratoru pri konfiguraci na pocitaci s odlisnych HW komponent
            serializedType deser = deserialize(ConfigFile);

            // Fragments named <config name>.Conf.*.xml in the same folder are merged into the base
            // object in the order Directory.GetFiles returns them, which is not guaranteed to be
            // sorted. Example: App.xml picks up App.Conf.Net.xml and App.Conf.Disk.xml.
            foreach (string cf in Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(ConfigFile)), Path.GetFileNameWithoutExtension(ConfigFile) + ".Conf.*.xml"))
            {
                mergeXml(deserialize(cf), deser);
            }

            XmlReaderSettings schemaSettings = new XmlReaderSettings();

            // pridavani schemat do settings pro validator XMl		
            foreach (string xsd in XSDs)
            {
                // Each XSD is passed in as schema text, not as a file path.
                schemaSettings.Schemas.Add(XmlSchema.Read(new StringReader(xsd), null));
            }


            if (!IsEmpty(deser))
            {
                // serializace zpet do XML (protoze se mohlo zmenit zakodovani: npr. z AutoDetect na UTF16)
                XmlSerializer xsE = new XmlSerializer(typeof(serializedType));
                StringWriter sW = new StringWriter();
                xsE.Serialize(sW, deser);
                XmlTextReader tR = new XmlTextReader(new StringReader(sW.ToString()));
                try
                {
                    XmlDocument doc = XmlHelper.ValidateXML(tR, schemaSettings, type);
                    if (doc != null)
                    {
                        return deser;
                    }
                    else
                    {
                        return default(serializedType);
                    }

                }
                finally
                {
                    tR.Close();
                    sW.Close();
                }
            }
            else
            {
                return default(serializedType);
            }
        }

        private static bool IsEmpty(object deser)
        {
            // Only private instance fields are checked, and enum fields are skipped. The object
            // counts as empty when every other such field is unset.
            foreach (FieldInfo fi in deser.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (!fi.FieldType.IsEnum && !isUnset(fi, fi.GetValue(deser)))
                {
                    return false;
                }
            }

            return true;
        }

        private static void mergeXml(object objSource, object objTarget)
        {

            // Only private instance fields are merged. A field set in the fragment fills an unset
            // field in the target, or is combined with the target's value as shown below.
            foreach (FieldInfo fval in objSource.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                object oS = fval.GetValue(objSource);
                if (!isUnset(fval, oS))
                {
                    object oT = fval.GetValue(objTarget);
                    if (isUnset(fval, oT))
                    {
                        fval.SetValue(objTarget, oS);
                    }
                    else
                    {
                        // Two files setting the same primitive field cannot be reconciled, so the
                        // whole load fails rather than letting one value silently win.
                        if (fval.FieldType.IsPrimitive)
                        {
                            throw new Exception("XMLMerge: Nelze spojit elementy " + fval.Name);
                        }
                        else if (fval.FieldType.IsArray)
                        {
                            Array aT = (Array)oT;
                            Array aS = (Array)oS;
                            // Arrays are concatenated with the target's items first. A target of 2
                            // and a source of 3 give 5 elements, the fragment's items at indexes 2
                            // to 4.
                            Array aA = Array.CreateInstance(fval.FieldType.GetElementType(), aT.Length + aS.Length);
                            int i;
                            for (i = 0; i < aT.Length; i++)
                            {
                                aA.SetValue(aT.GetValue(i), i);
                            }
                            for (; i < aS.Length + aT.Length; i++)
                            {
                                aA.SetValue(aS.GetValue(i - aT.Length), i);
                            }

                            fval.SetValue(objTarget, aA);
                        }
                        else if (fval.FieldType.IsClass)
                        {
                            // Nested class fields are merged field by field, so a fragment can
                            // fill in or extend part of a sub-object without replacing it.
                            mergeXml(fval.GetValue(objSource), fval.GetValue(objTarget));
                        }
                        else
                        {
                            // A value-type field that is not primitive (for example a struct or an
                            // enum) cannot be merged. The error path is built from the nesting of
                            // declaring types, e.g. Outer\Inner\name with "Field" removed.
                            Type type = fval.DeclaringType;
                            StringBuilder sb = new StringBuilder(fval.Name.Replace("Field", ""));
                            while (type != null)
                            {
                                sb.Insert(0, type.Name + "\\");
                                type = type.DeclaringType;
                            }
                            throw new Exception("XMLMerge: neznama chyba v spojovani elementu " + sb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A field is unset when it is null, or when a value-type field holds its default value.
        /// </summary>
        private static bool isUnset(FieldInfo field, object value)
        {
            return value == null || (field.FieldType.IsValueType && value.Equals(Activator.CreateInstance(field.FieldType)));
        }

        private static serializedType deserialize(string ConfigFile)
        {
            XmlReader configReader = null;
            try
            {
                configReader = XmlReader.Create(ConfigFile);

                Serializer<serializedType> predloha = new Serializer<serializedType>();
                return predloha.Deserialize(configReader);
            }
            catch (Exception)
            {
                // Any failure while reading or deserializing is reported as an XmlException
                // carrying the file path, so the original exception is not passed on.
                throw new XmlException("Nelze deserializovat " + ConfigFile + "! Zrejme neni validni");
            }
            finally
            {
                if (configReader != null)
                {
                    configReader.Close();
                }
            }
        }
    }
}
