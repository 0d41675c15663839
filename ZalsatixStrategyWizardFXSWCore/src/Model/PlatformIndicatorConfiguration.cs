using System;
using System.Text;
using System.Collections.Generic;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Utils;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Holds one indicator's parameter settings for a project. Only the indicator ID is stored; the
    /// platform indicator and the parameter tables are filled on first use through CheckLazyData.
    /// </summary>
    internal class PlatformIndicatorConfiguration : IPlatformIndicatorConfiguration, IDisposable
    {
        private string mPlatformIndicatorID;
        private Project mProject;

        private Dictionary<string, ICustomParameterOrValue> mParameterValues;
        private Dictionary<string, IParameterValue> mParameterDefaultValues;

        //Эти поля ссылаются на данные, подтягиваемые из инфы платформы
        private IPlatformIndicator mIndCache;
        private DatasourceValueTypes mDatasourceValueType;

        public PlatformIndicatorConfiguration(IPlatformIndicator indicator, Project project)
        {
            mPlatformIndicatorID = indicator.ID;
            mProject = project;
            mParameterValues = new Dictionary<string, ICustomParameterOrValue>();
            mParameterDefaultValues = new Dictionary<string, IParameterValue>();
        }

        public IPlatformIndicator Indicator
        {
            get
            {
                CheckLazyData();
                return mIndCache;
            }
        }

        public DatasourceValueTypes DatasourceValueType
        {
            get
            { return mDatasourceValueType; }
            set
            {
                if (mDatasourceValueType == value)
                    return;
                mDatasourceValueType = value;
            }
        }

        public ICustomParameterOrValue GetByID(string sPlatformIndicatorParameterID)
        {
            // Loads the indicator first so the table holds one entry per indicator parameter. An
            // unknown ID returns null.
            CheckLazyData();
            if (mParameterValues.ContainsKey(sPlatformIndicatorParameterID))
                return mParameterValues[sPlatformIndicatorParameterID];
            return null;
        }

        public IParameterValue GetDefaultByID(string sPlatformIndicatorParameterID)
        {
            CheckLazyData();
            if (mParameterDefaultValues.ContainsKey(sPlatformIndicatorParameterID))
                return mParameterDefaultValues[sPlatformIndicatorParameterID];
            return null;
        }

        private string mDigestCache = null;
        /// <summary>
        /// The result looks like NAME(src, P1, P2). With indicator "MA", parameters 14 and an empty
        /// value, and source "Close", it gives "MA(Close, 14, ?)".
        /// </summary>
        public string CreateDigest(string sDatasourceName)
        {
            // An indicator the target platform does not offer gives "ID(src)" with no parameters.
            if (Indicator == null)
                return String.Format("{0}({1})", mPlatformIndicatorID, sDatasourceName);
            // The text is built anew on each call, so a later parameter change shows in the
            // digest.
            mDigestCache = null;
            if (mDigestCache == null)
            { 
                // mDigestCache содержит индекс в виде NAME(P1, P2, ...)
                // На момент кэширования у datasource'а имя может быть неизвестно
                StringBuilder res = new StringBuilder();
                bool bFirst = true;
                ICustomParameterOrValue cpov;
                foreach (IPlatformIndicatorParameter param in Indicator.Parameters)
                {
                    // Throws KeyNotFoundException if the table lacks a parameter ID. The Indicator
                    // getter above fills the table first.
                    cpov = mParameterValues[param.ID];
                    if (!bFirst)
                        res.Append(", ");
                    else
                        bFirst = false;

                    // An empty value prints as "?". A link with no entity prints nothing, which
                    // leaves ", ," in the list.
                    if (cpov.IsValue)
                    {
                        if (cpov.Value.IsEmpty)
                            res.Append("?");
                        else
                            res.Append(cpov.Value.ToString());
                    }
                    else if (cpov.Entity != null)
                        res.Append(cpov.Entity.Name);
                    else
                        res.Append(String.Empty);
                }
                // The "{0}" is inserted as an argument, so the cached text keeps a literal {0}
                // slot for the datasource name. A "{" or "}" in an indicator ID or parameter text
                // would break the later Format call.
                mDigestCache = String.Format("{0}({1}{2})",
                    Indicator.ID, "{0}", res.ToString());
            } // * mDigestCache

            string sBefore = String.Empty;
            // The separator depends only on parameter count. With no parameters the digest is
            // "NAME(src)", and with no source name it is "NAME(P1, ...)".
            if (!String.IsNullOrEmpty(sDatasourceName))
                sBefore = sDatasourceName + (mParameterValues.Count > 0 ? ", " : String.Empty);
            return String.Format(mDigestCache, sBefore);
        }

        /// <summary>
        /// Returns false for a null source, one of kind None, or an indicator the target platform
        /// does not offer. A tick source is refused when the indicator needs bars and the value type
        /// is Tick. A bar or undeterminate source is refused when the indicator needs ticks and the
        /// value type is Bar.
        /// </summary>
        public bool ValidateFor(IDataSourceDefinition dataSource)
        {
            if (dataSource == null || Indicator == null)
                return false;
            CalculatedDatasourceKinds calcKind = dataSource.CalculateKind();
            if (calcKind == CalculatedDatasourceKinds.None)
                return false;
            else if (calcKind == CalculatedDatasourceKinds.Tick &&
                Indicator.RequiredSourceType == RequiredSourceTypes.Bar && 
                DatasourceValueType == DatasourceValueTypes.Tick)
                return false;
            else if (calcKind == CalculatedDatasourceKinds.Bar &&
                Indicator.RequiredSourceType == RequiredSourceTypes.Tick && DatasourceValueType == DatasourceValueTypes.Bar)
                return false;
            else if (calcKind == CalculatedDatasourceKinds.Undeterminate &&
                Indicator.RequiredSourceType == RequiredSourceTypes.Tick && DatasourceValueType == DatasourceValueTypes.Bar)
                return false;
            return true;
        }

        /// <summary>
        /// Succeeds when every parameter is a value, or is a linked entity whose value type
        /// converts to the parameter type. A missing link fails, and so does an indicator the
        /// target platform does not offer.
        /// </summary>
        public bool Validate()
        {
            ICustomParameterOrValue cpov;
            if (Indicator != null)
            {
                foreach (IPlatformIndicatorParameter param in Indicator.Parameters)
                {
                    cpov = GetByID(param.ID);
                    // A value-kind parameter is never checked here, even when it is empty.
                    if (!cpov.IsValue)
                        if (cpov.Entity == null)
                            return false;
                        else
                            if (!CommonUtils.IsTypeConvertibleFromTo(cpov.Entity.ValueType, cpov.Type))
                                return false;
                } // * foreach
                return true;
            }
            return false;
        }

        #region IDisposable
        public void Dispose()
        {
            mProject = null;
            if (mParameterDefaultValues != null)
                mParameterDefaultValues.Clear();
            if (mParameterValues != null)
                mParameterValues.Clear();
        }
        #endregion

        private void FillParameters()
        {
            mParameterValues.Clear();
            mParameterDefaultValues.Clear();

            foreach (IPlatformIndicatorParameter param in mIndCache.Parameters)
            {
                mParameterValues.Add(param.ID,
                    new CustomParameterOrValue(
                        new ParameterValue(param.ValueType)
                    ));
                mParameterDefaultValues.Add(param.ID,
                    new ParameterValue(param.Default));
            }
        }

        /// <summary>
        /// Does nothing while the target platform is not found or does not offer the indicator, so
        /// Indicator stays null until it does. Refilling wipes any values set before.
        /// </summary>
        private void CheckLazyData()
        {
            if (mIndCache == null)
            {
                IPlatformAdapter platform = mProject.Wizard.AvailablePlatforms.GetByID(mProject.TargetPlatformID);
                if (platform != null)
                {
                    // If the platform lacks this indicator ID, mIndCache stays null and the
                    // tables stay empty.
                    mIndCache = platform.AvailableIndicators.GetByID(mPlatformIndicatorID);
                    if (mIndCache != null)
                        FillParameters();
                }
            }
        }

    }
}
