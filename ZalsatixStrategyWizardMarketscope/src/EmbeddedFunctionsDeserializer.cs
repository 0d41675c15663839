using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    /// <summary>
    /// Reads the list of embedded functions from the EmbeddedFunctions.xml resource of this
    /// assembly: one Function element (ID, Name, Description, ResultType) per function, with one
    /// Parameter element (ID, Name, Description, Type) per parameter, in call order. Types are the
    /// names of PlatformValueTypes members.
    /// </summary>
    internal class EmbeddedFunctionsDeserializer
    {
        private const string cResourceName = "Zalsatix.StrategyWizard.MarketscopeAdapter.EmbeddedFunctions.xml";
        private Adapter mAdapter;

        public EmbeddedFunctionsDeserializer(Adapter adapter)
        {
            mAdapter = adapter;
        }

        /// <summary>
        /// Throws when the resource is missing or malformed, or when it names an unknown type.
        /// </summary>
        public EmbeddedFunctions Deserialize()
        {
            EmbeddedFunctions oFunctions = new EmbeddedFunctions(mAdapter);
            XmlDocument oDocument = new XmlDocument();
            using (Stream oStream = typeof(EmbeddedFunctionsDeserializer).Assembly.GetManifestResourceStream(cResourceName))
            {
                if (oStream == null)
                {
                    throw new FileNotFoundException(cResourceName);
                }
                oDocument.Load(oStream);
            }

            foreach (XmlElement oFunction in oDocument.DocumentElement.SelectNodes("Function"))
            {
                List<FunctionParameter> oParameters = new List<FunctionParameter>();
                foreach (XmlElement oParameter in oFunction.SelectNodes("Parameter"))
                {
                    oParameters.Add(new FunctionParameter(oParameter.GetAttribute("ID"), oParameter.GetAttribute("Name"),
                        oParameter.GetAttribute("Description"), ParseType(oParameter.GetAttribute("Type"))));
                }
                oFunctions.Add(new EmbeddedFunction(oFunction.GetAttribute("ID"), oFunction.GetAttribute("Name"),
                    oFunction.GetAttribute("Description"), ParseType(oFunction.GetAttribute("ResultType")), oParameters.ToArray()));
            }
            return oFunctions;
        }

        private static PlatformValueTypes ParseType(string sType)
        {
            return (PlatformValueTypes)Enum.Parse(typeof(PlatformValueTypes), sType);
        }
    }
}
