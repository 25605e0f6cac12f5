/*
 * Holds compiled XPath expressions grouped under a filter-type key, each paired with an Actions
 * value, and hands each group to XPathHelper.Filter to edit a navigator. Namespaces go into the
 * shared manager, which AddExpression passes in at compile time. A prefix must therefore be added
 * before any expression that uses it; otherwise compilation fails and the wrapped exception is
 * thrown.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

namespace CYBEREL.Common.Lib.Helpers
{
    public class XPathFilter
    {

    }

    public class XPathFilters
    {
        private string _name;
        private Dictionary<string, Dictionary<XPathExpression, ModuleConfigHelper.Actions>> xpathFilters = new Dictionary<string, Dictionary<XPathExpression, ModuleConfigHelper.Actions>>();
        public XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());

        #region Creator
        public XPathFilters()
        {
        }

        public XPathFilters(string name)
        {
            _name = name;
        }
        #endregion

        #region Methods
        
        public void Process(XPathNavigator xn)
        {
            foreach (string key in xpathFilters.Keys)
            {
                XPathHelper.Filter(xpathFilters[key], xn);
            }
        }

        public void ProcessKey(string key, XPathNavigator xn)
        {
            // An unknown key is ignored rather than reported.
            if (xpathFilters.ContainsKey(key))
            {
                XPathHelper.Filter(xpathFilters[key], xn);
            }
        }

        public bool ContainsKey(string key)
        {
            return xpathFilters.ContainsKey(key);
        }
        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
        }

        public void AddNamespace(string prefix, string uri)
        {
            try
            {
                // Reserved or invalid prefixes make the manager throw; the exception is rethrown
                // with the prefix and Name in the message.
                manager.AddNamespace(prefix, uri);
            }
            catch (Exception ex)
            {
                throw new Exception("Nepodarila se pridat namespace: " + prefix + " k XPathFiltru: " + Name, ex);
            }
        }

        public void AddExpression(string filterType, string expression, ModuleConfigHelper.Actions action)
        {
            try
            {
                // Each call compiles a new expression object, and a group is created the first
                // time its filter type is used. Compile and Add failures alike are rethrown
                // wrapped, with the expression text in the message.
                XPathExpression compiled = XPathExpression.Compile(expression, manager);
                if (!xpathFilters.ContainsKey(filterType))
                {
                    xpathFilters.Add(filterType, new Dictionary<XPathExpression, ModuleConfigHelper.Actions>());
                }

                xpathFilters[filterType].Add(compiled, action);
            }
            catch (Exception ex)
            {
                throw new Exception("Nepodarilo se zvalidovat XPathFilter: " + expression, ex);
            }
        }
        #endregion

       
    }
}
