/*
 * Generates the text of a strategy from a project model by passing one shared code document and
 * error notificator through a fixed series of builders and snippets, then returning the document's
 * text. Build first scans every action of every activation point to learn which kinds of action
 * occur. Those flags decide whether trading and notification parameters and their variable setups
 * are emitted. After that it appends general data, timeframes, instruments, data sources, custom
 * parameters and indicators in that order. Expressions and activation points come last, each
 * grouped by the data source they resolve to, so every group is wrapped in one begin/end filter
 * pair.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;
using AddLocalsDefinitionCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddLocalsDefinitionCodeSnippet;
using AddVariableSetupCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddVariableSetupCodeSnippet;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
	internal class StrategyCodeBuilder : ICodeBuilder
	{
		protected bool mIsTradingAllowed;
		/// <summary>
		/// Options are not used during the scan; they are passed to each activation point when it
		/// is emitted.
		/// </summary>
		IWizardOptions mOptions;

		public StrategyCodeBuilder(IWizardOptions options)
		{
			mOptions = options;
			mIsTradingAllowed = true;
		}
		public string Build(IStrategyProject project, ICodeDocument document, ICodeBuildErrorNotificator notificator)
		{
			AddParameterCodeSnippet parameterSnippet = new AddParameterCodeSnippet(document, notificator);
			AddVariableSetupCodeSnippet variableSetupSnippet = new AddVariableSetupCodeSnippet(document, notificator);
			AddLocalsDefinitionCodeSnippet localDefinitionSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);

			// These flags record which action kinds appear anywhere in the project; once set they
			// are never cleared.
			bool isCreateOrderActionPresent = false;
			bool isShowAlertActionPresent = false;
			bool isSendEmailActionPresent = false;
			bool isPlaySoundActionPresent = false;
			bool isPlaySoundFileActionPresent = false;
			foreach (IActivationPointDefinition ap in project.ActivationPoints)
			{
				foreach (IModelEntity action in ap.Actions)
				{
					// Every entity in Actions is cast to IAction, so any other entity type would
					// throw an InvalidCastException here.
					IAction aAction = (IAction)action;
					if (!isCreateOrderActionPresent && aAction is ICreateOrderAction)
					{
						isCreateOrderActionPresent = true;
					}
					if (!isShowAlertActionPresent && aAction is IShowAlertAction)
					{
						isShowAlertActionPresent = true;
					}
					if (!isSendEmailActionPresent && aAction is ISendEmailAction)
					{
						isSendEmailActionPresent = true;
					}
					// This check has no early-out guard because the sound-file flag can still
					// change after the first sound action is seen; only a sound action whose file
					// option is SelectedByUser sets it.
					if (aAction is IPlaySoundAction)
					{
						isPlaySoundActionPresent = true;
						IPlaySoundAction soundAction = aAction as IPlaySoundAction;
						if (soundAction.SoundFileOption == SoundFileOptions.SelectedByUser)
						{
							isPlaySoundFileActionPresent = true;
						}
					}

					// The break leaves only the inner loop, so the remaining activation points are
					// still iterated.
					if (isCreateOrderActionPresent &&
						isShowAlertActionPresent &&
						isSendEmailActionPresent &&
						isPlaySoundActionPresent &&
						isPlaySoundFileActionPresent)
						break;
				}
			}

			// The trading parameter and its setup are emitted only when at least one create-order
			// action exists.
			if (isCreateOrderActionPresent)
			{
				parameterSnippet.AddAllowTrade();
				var allowSnippet = new AddVariableSetupCodeSnippet(document, notificator);
				allowSnippet.SetupAllowedString();
			}

			StrategyProjectGeneralDataBuilder dataBuilder = new StrategyProjectGeneralDataBuilder(document, notificator);
			dataBuilder.AddGenericData(project);

			StrategyTimeframeProcessor tpBuilder = new StrategyTimeframeProcessor(document, notificator);
			foreach (ITimeframeDefinition tp in project.Timeframes)
			{
				tpBuilder.AddTimeframeDefinition(tp, project);
			}

			StrategyInstrumentsBuilder instrumentBuilder = new StrategyInstrumentsBuilder(document, notificator);
			foreach (IInstrumentDefinition instrument in project.Instruments)
			{
				instrumentBuilder.AddInstrument(instrument, project);
			}

			StrategyDataSourceBuilder builder = new StrategyDataSourceBuilder(document, notificator);
			// Data sources are numbered from 101 upward, one per source, so the third source
			// receives 103.
			int counter = 100;
			foreach (IDataSourceDefinition source in project.DataSources)
			{
				++counter;
				builder.AddDataSource(source, counter);
			}

			StrategyParameterBuilder parameterBuilder = new StrategyParameterBuilder(document, notificator);
			foreach (ICustomParameter p in project.CustomParameters)
			{
				parameterBuilder.AddCustomParameter(p);
			}

			StrategyIndicatorBuilder indicatorBuilder = new StrategyIndicatorBuilder(document, notificator);
			foreach (IIndicatorDefinition indicator in project.Indicators)
			{
				indicatorBuilder.AddIndicator(indicator);
			}

			StrategyExpressionBuilder expressionBuilder = new StrategyExpressionBuilder(document, notificator);
			// Expressions that resolve to the same data source, by the dictionary's key equality,
			// share one list and keep their project order.
			Dictionary<IDataSourceDefinition, List<IExpressionDefinition>> expressionList = new Dictionary<IDataSourceDefinition, List<IExpressionDefinition>>();
			foreach (IExpressionDefinition expression in project.Expressions)
			{
				IDataSourceDefinition source = expressionBuilder.GetSource(expression, project);
				if (expressionList.ContainsKey(source))
				{
					expressionList[source].Add(expression);
				}
				else
				{
					List<IExpressionDefinition> list = new List<IExpressionDefinition>();
					list.Add(expression);
					expressionList.Add(source, list);
				}
			}

			// Each source's filter is opened once, all of its expressions are appended, and then
			// it is closed, so the begin and end calls stay paired.
			foreach (IDataSourceDefinition source in expressionList.Keys)
			{
				expressionBuilder.BeginDatasourceFilter(source);
				foreach (IExpressionDefinition expression in expressionList[source])
				{
					expressionBuilder.AddExpression(expression, project, notificator);
				}
				expressionBuilder.EndDatasourceFilter();
			}

			StrategyActivationPointBuilder apBuilder = new StrategyActivationPointBuilder(document, notificator);
			Dictionary<IDataSourceDefinition, List<IActivationPointDefinition>> apList = new Dictionary<IDataSourceDefinition, List<IActivationPointDefinition>>();

			// The notification group is emitted only when a notification action exists. The
			// sound-file parameter sits inside it, because the sound-file flag is only ever set
			// together with the play-sound flag.
			if (isShowAlertActionPresent || isSendEmailActionPresent || isPlaySoundActionPresent)
			{
				parameterSnippet.AddGroup(Resources.STR_NOTIFICATION_GROUP);
				if (isShowAlertActionPresent)
				{
					parameterSnippet.AddShowAlert();
					variableSetupSnippet.SetupVariableWithParameterValue("mShowAlert", "SHOWALERT");
				}
				if (isSendEmailActionPresent)
				{
					parameterSnippet.AddSendEmail();
					variableSetupSnippet.SetupVariableWithParameterValue("mSendEmail", "SENDEMAIL");
					variableSetupSnippet.SetupVariableWithParameterValue("mEmail", "EMAIL");
				}
				if (isPlaySoundActionPresent)
				{
					parameterSnippet.AddPlaySound();
					variableSetupSnippet.SetupVariableWithParameterValue("mPlaySound", "PLAY");
				}
				if (isPlaySoundFileActionPresent)
				{
					parameterSnippet.AddSoundFile("SoundFile", string.Empty);
					// The local's name comes from the activation point builder, which is the same
					// object that later emits the activation points.
					string localname = apBuilder.GetCommonSoundVarName();
					localDefinitionSnippet.AddLocal(localname);
					variableSetupSnippet.SetupVariableWithParameterValue(localname, "SoundFile");
				}
			}

			// Activation points are grouped by source in the same way as expressions, so each
			// source's filter block is written once.
			foreach (IActivationPointDefinition ap in project.ActivationPoints)
			{
				IDataSourceDefinition source = apBuilder.GetSource(ap, project);
				if (apList.ContainsKey(source))
				{
					apList[source].Add(ap);
				}
				else
				{
					List<IActivationPointDefinition> list = new List<IActivationPointDefinition>();
					list.Add(ap);
					apList.Add(source, list);
				}
			}

			foreach (var source in apList.Keys)
			{
				apBuilder.BeginDatasourceFilter(source);
				foreach (IActivationPointDefinition ap in apList[source])
				{
					apBuilder.AddActivationPoint(ap, project, mOptions);
				}
				apBuilder.EndDatasourceFilter();
			}

			// The returned text is everything all the builders and snippets wrote into the shared
			// document.
			return document.AsString();
		}
	}
}
