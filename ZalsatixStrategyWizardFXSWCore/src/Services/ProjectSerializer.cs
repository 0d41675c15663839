/*
 * Saves a strategy project to an XML file and rebuilds a project from such a file, writing one
 * element per entity with most fields as attributes. Serialize walks the project's properties and
 * then each definitions collection in a fixed order, choosing a per-entity writer by the
 * collection's interface. Deserialize streams the file through a single XmlReader, hands each
 * section's start tag to a handler that consumes that section, and chooses a per-entity reader by
 * the collection's concrete class. References between entities are stored as IDs and resolved on
 * load with GetByID against collections already filled, so the section order Serialize writes is
 * also the order loading depends on. Numbers, dates and booleans are formatted and parsed with the
 * invariant culture, so a file reads the same under any locale.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.FXSWCore.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.Properties;
using System.Globalization;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.Services
{
    /// <summary>
    /// Keeps no project state between calls apart from the constructor's factory and a name map
    /// that every load clears, so one instance can save and load repeatedly. The reader or writer
    /// is passed down to every helper rather than stored in a field.
    /// </summary>
    internal class ProjectSerializer :
        IProjectSerializer
    {
        /// <summary>
        /// Serialize 'project' to xml form
        /// </summary>
        /// <param name="project">project</param>
        /// <param name="sToFileName">file name to save</param>
        public void Serialize(IStrategyProject project, String sToFileName)
        {
            // Declared outside the try so the finally block can close whatever XmlWriter.Create
            // returned; if Create itself throws, writer stays null and there is nothing to close.
            XmlWriter writer = null;
            try
            {
                // With no settings passed, XmlWriter.Create creates or overwrites the named file
                // and writes UTF-8 without indentation.
                writer = XmlWriter.Create(sToFileName);
                writer.WriteStartDocument();
                writer.WriteStartElement("Project");
                // The root element carries the project name and target platform ID. On load
                // ReadProjectData reads both back before any section, and DeserializeIndicator
                // later needs the platform ID to find the platform's indicators.
                writer.WriteAttributeString("name", project.Name);
                writer.WriteAttributeString("platform", project.TargetPlatformID);
                //properties
                SerializeProperties(writer, project);

                //definitions
                SerializeDefinitions(writer, project, "Timeframes", project.Timeframes);
                // Sections follow dependency order: timeframes and instruments come before the
                // datasources that point at them, datasources and custom parameters before the
                // indicators that use them, and every definition section before activation points.
                // Deserialize resolves each reference as soon as it meets it, so moving a section
                // after one that refers to it would make those lookups run against a collection
                // that does not yet hold the target.
                SerializeDefinitions(writer, project, "Instruments", project.Instruments);
                SerializeDefinitions(writer, project, "Datasources", project.DataSources);
                // These section names must match the names Deserialize dispatches on and the item
                // names it gives ReadDefinitions. Custom parameters use Parameters with Parameter
                // items, the same names an indicator uses for its own nested list; the indicator
                // reader consumes its nested list itself, so the two never meet at top level.
                SerializeDefinitions(writer, project, "Parameters", project.CustomParameters);
                SerializeDefinitions(writer, project, "Indicators", project.Indicators);
                SerializeDefinitions(writer, project, "Expressions", project.Expressions);
                // Activation points come last among the definitions because their event timeframe
                // and their actions' instruments and custom parameters refer to entities in
                // earlier sections.
                SerializeDefinitions(writer, project, "ActivationPoints", project.ActivationPoints);

                // Written as an element with no content, which XmlWriter emits as an empty
                // element, and on load DeserializeResources only skips past it. An empty element
                // has no end tag, so that skip reads on to the end of the file; Resources
                // therefore has to stay the last section.
                writer.WriteStartElement("Resources");
                writer.WriteEndElement();

                // Closes the root element; Close in the finally block then flushes the output and
                // releases the file.
                writer.WriteEndElement();//project
            }
            finally
            {
                // Runs on failure too, so the file handle is released even when a writer method
                // throws partway through; nothing here removes the partly written file.
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// The factory is stored and called once per Deserialize, so each load fills a fresh
        /// Project instead of reusing an earlier one.
        /// </summary>
        internal ProjectSerializer(ProjectConstructorDelegate projectConstructor)
        {
            mProjectConstructor = projectConstructor;
        }

        /// <summary>
        /// deserialize xml file & convert to "Project"
        /// </summary>
        /// <param name="sFromFileName">file name to read</param>
        /// <returns>a Project</returns>
        public IStrategyProject Deserialize(String sFromFileName)
        {
            // Cleared first so that nothing recorded by an earlier load on this instance carries
            // over into this one.
            mResourcesNamesMap.Clear();

            // The empty project comes from the constructor's factory. Every section handler below
            // fills its collections in place, and the project is returned only after the whole
            // file has been read.
            Project prj = mProjectConstructor();

            // Declared outside the try so the finally can close it; if XmlReader.Create throws,
            // the surrounding using still disposes the file stream.
            XmlReader reader = null;
            // File.OpenRead throws when the file is missing or unreadable, before any reader
            // exists. That exception, and any XML or value parsing error below, reaches the caller
            // unchanged because nothing here catches it.
            using (Stream stream = File.OpenRead(sFromFileName))
            {
                try
                {
                    reader = XmlReader.Create(stream);
                    // Only top-level dispatch happens here. Each section handler consumes the
                    // nodes of its own section, so after it returns this loop next sees whatever
                    // follows that section, and nested elements such as an indicator's Parameters
                    // or an activation point's actions never reach these branches.
                    while (reader.Read())
                    {
                        // IsStartElement first skips whitespace and other non-content nodes, then
                        // reports whether the reader stands on a start or empty element; end tags
                        // and text fall through to the next Read.
                        if (reader.IsStartElement())
                        {
                            // Project is the root element, so its attributes, including the target
                            // platform ID that DeserializeIndicator looks up, are read before any
                            // section.
                            if (reader.LocalName.Equals("Project"))
                            {
                                ReadProjectData(reader, prj);
                            }
                            else if (reader.LocalName.Equals("Properties"))
                            {
                                ReadPropertiesData(reader, prj);
                            }
                            else if (reader.LocalName.Equals("Timeframes"))
                            {
                                // Each definitions section gets its container element name, its
                                // item element name and the collection to fill; the collection's
                                // concrete class selects the per-item reader in ReadDefinitions.
                                ReadDefinitions(reader, prj, "Timeframes", "Timeframe", prj.Timeframes);
                            }
                            else if (reader.LocalName.Equals("Instruments"))
                            {
                                ReadDefinitions(reader, prj, "Instruments", "Instrument", prj.Instruments);
                            }
                            else if (reader.LocalName.Equals("Datasources"))
                            {
                                ReadDefinitions(reader, prj, "Datasources", "Datasource", prj.DataSources);
                            }
                            else if (reader.LocalName.Equals("Parameters"))
                            {
                                ReadDefinitions(reader, prj, "Parameters", "Parameter", prj.CustomParameters);
                            }
                            else if (reader.LocalName.Equals("Indicators"))
                            {
                                ReadDefinitions(reader, prj, "Indicators", "Indicator", prj.Indicators);
                            }
                            else if (reader.LocalName.Equals("Expressions"))
                            {
                                ReadDefinitions(reader, prj, "Expressions", "Expression", prj.Expressions);
                            }
                            else if (reader.LocalName.Equals("ActivationPoints"))
                            {
                                ReadDefinitions(reader, prj, "ActivationPoints", "ActivationPoint", prj.ActivationPoints);
                            }
                            else if (reader.LocalName.Equals("Resources"))
                            {
                                // Resources holds nothing this loader uses and is only skipped.
                                DeserializeResources(reader, prj);
                            }
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }

            // Runs once, after every section has been read and all definitions are in their
            // collections.
            prj.SyntaxDictionary.Initialize();

            return prj;
        }

        /// <summary>
        /// deserialize resources definitions
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="project">project definition</param>
        private void DeserializeResources(XmlReader reader, Project project)
        {
            // Reads past the section without using any of its content. The loop ends at a
            // Resources end tag or at the end of the document; an empty Resources element, as
            // Serialize writes it, has no end tag, so in that case the loop consumes the rest of
            // the file.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName.Equals("Resources"))
                    return;
            }
        }

        /// <summary>
        /// deserializes the show alert action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializeShowAlert(XmlReader reader, ActivationPointDefinition activationPoint)
        {
            // The entity readers in this class share one scheme. An object without an ID collects
            // any attributes that come before id. When id arrives, a new object is built with that
            // ID, the fields gathered so far are copied across, and later attributes go to the new
            // object. Serialize writes id first, so normally the first object is discarded
            // untouched.
            Zalsatix.StrategyWizard.FXSWCore.Model.ShowAlertActionDefinition action = new Zalsatix.StrategyWizard.FXSWCore.Model.ShowAlertActionDefinition((ActionDefinitions)activationPoint.Actions);
            // Stays null until an id attribute is seen. It is the object that receives the message
            // and is added to the activation point, so the element needs an id attribute.
            Zalsatix.StrategyWizard.FXSWCore.Model.ShowAlertActionDefinition newAction = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        newAction = new Zalsatix.StrategyWizard.FXSWCore.Model.ShowAlertActionDefinition((ActionDefinitions)activationPoint.Actions, reader.Value);
                        // Name, AllowUserToStop and Instrument are carried over because they are
                        // the only attributes this reader knows besides id, so they are the only
                        // ones that can precede it.
                        newAction.Name = action.Name;
                        newAction.AllowUserToStop = action.AllowUserToStop;
                        newAction.Instrument = action.Instrument;
                        action = newAction;
                    }
                    else if (reader.LocalName.Equals("name"))
                        action.Name = reader.Value;
                    else if (reader.LocalName.Equals("allowStop"))
                        action.AllowUserToStop = (Boolean)DeserializeValue(typeof(Boolean), reader.Value);
                    else if (reader.LocalName.Equals("instrumentId"))
                        action.Instrument = (IInstrumentDefinition)activationPoint.Parent.Project.Instruments.GetByID(reader.Value);
                }
                while (reader.MoveToNextAttribute());
                // When the element has content, MoveToContent takes the reader from its current
                // attribute back to the owning element, and ReadString then collects the element's
                // text, which Serialize wrote as the alert message.
                if (!reader.IsEmptyElement)
                {
                    reader.MoveToContent();
                    newAction.Message = reader.ReadString();
                }
                // The action is added only after all of its attributes and its message are in, so
                // the collection receives it complete.
                activationPoint.Actions.Add(newAction);
            }
        }

        /// <summary>
        /// deserializes the send email action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializeSendEmail(XmlReader reader, ActivationPointDefinition activationPoint)
        {
            // Uses the same scheme as the alert reader, with subject in place of the
            // alert-specific attributes; the email message is again the element's text content.
            Zalsatix.StrategyWizard.FXSWCore.Model.SendEmailActionDefinition action = new Zalsatix.StrategyWizard.FXSWCore.Model.SendEmailActionDefinition((ActionDefinitions)activationPoint.Actions);
            Zalsatix.StrategyWizard.FXSWCore.Model.SendEmailActionDefinition newAction = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        newAction = new Zalsatix.StrategyWizard.FXSWCore.Model.SendEmailActionDefinition((ActionDefinitions)activationPoint.Actions, reader.Value);
                        newAction.Name = action.Name;
                        // Name and Subject are the only fields that can have been read before id,
                        // so they are the only ones copied.
                        newAction.Subject = action.Subject;
                        action = newAction;
                    }
                    else if (reader.LocalName.Equals("name"))
                        action.Name = reader.Value;
                    else if (reader.LocalName.Equals("subject"))
                        action.Subject = reader.Value;
                }
                while (reader.MoveToNextAttribute());
                if (!reader.IsEmptyElement)
                {
                    reader.MoveToContent();
                    // The message goes onto newAction, the ID-bearing object, and never onto the
                    // discarded placeholder.
                    newAction.Message = reader.ReadString();
                }
                activationPoint.Actions.Add(newAction);
            }
        }

        /// <summary>
        /// deserializes the play sound action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializePlaySoundAction(XmlReader reader, ActivationPointDefinition activationPoint)
        {
            // Play-sound elements have no text content, so after the attributes the reader is left
            // on the last one and the activation point's loop reads on from there.
            Zalsatix.StrategyWizard.FXSWCore.Model.PlaySoundActionDefinition action = new Zalsatix.StrategyWizard.FXSWCore.Model.PlaySoundActionDefinition((ActionDefinitions)activationPoint.Actions);
            Zalsatix.StrategyWizard.FXSWCore.Model.PlaySoundActionDefinition newAction = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        newAction = new Zalsatix.StrategyWizard.FXSWCore.Model.PlaySoundActionDefinition((ActionDefinitions)activationPoint.Actions, reader.Value);
                        newAction.Name = action.Name;
                        // SoundFileOption is the only field besides Name that can precede id. The
                        // option attribute holds the enum's int value, which is parsed with the
                        // invariant culture and cast back to SoundFileOptions.
                        newAction.SoundFileOption = action.SoundFileOption;
                        action = newAction;
                    }
                    else if (reader.LocalName.Equals("name"))
                        action.Name = reader.Value;
                    else if (reader.LocalName.Equals("option"))
                        action.SoundFileOption = (SoundFileOptions)DeserializeValue(typeof(int), reader.Value);
                }
                while (reader.MoveToNextAttribute());
                // Added after every attribute has been applied, including any that followed id.
                activationPoint.Actions.Add(newAction);
            }
        }

        /// <summary>
        /// deserializes the create order action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializeCreateOrderAction(XmlReader reader, ActivationPointDefinition activationPoint, CreateActionDelegate createActionMethod, CreateActionWithIDDelegate createActionWithIDMethod)
        {
            // Shared by the three actions that open a position. The two delegates choose the
            // concrete class, one for the placeholder built before id and one for the final
            // ID-bearing action, so attribute handling lives in one place for all three types.
            IOpenPositionAction action = createActionMethod(activationPoint);
            IOpenPositionAction newAction = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        // The concrete action is built through the supplied delegate, then every
                        // field that can have been read so far is copied: name, order side,
                        // instrument, and volume, limit and stop, each taken as either a fixed
                        // value or a custom-parameter reference according to the placeholder's
                        // IsValue.
                        newAction = createActionWithIDMethod(activationPoint, reader.Value);
                        newAction.Name = action.Name;
                        // OrderSide is carried over here, and read from the file below, only when
                        // the action's Type is OpenPosition; for the close-and-reverse types the
                        // file's orderSide attribute is ignored.
                        if (newAction.Type == ActionTypes.OpenPosition)
                            ((ICreateOrderAction)newAction).OrderSide = ((ICreateOrderAction)action).OrderSide;
                        ((ICreateOrderAction)newAction).Instrument = ((ICreateOrderAction)action).Instrument;
                        // Copying Value or Entity according to IsValue keeps the placeholder's
                        // choice: a volume read from customParameterId before id stays a
                        // custom-parameter reference on the new action, while one read from value
                        // stays a fixed number.
                        if (action.Volume.IsValue)
                            newAction.Volume.Value = action.Volume.Value;
                        else
                            newAction.Volume.Entity = action.Volume.Entity;
                        if (action.Limit.IsValue)
                            newAction.Limit.Value = action.Limit.Value;
                        else
                            newAction.Limit.Entity = action.Limit.Entity;
                        if (action.Stop.IsValue)
                            newAction.Stop.Value = action.Stop.Value;
                        else
                            newAction.Stop.Entity = action.Stop.Entity;
                        // From here on the remaining attributes write directly into the ID-bearing
                        // action.
                        action = newAction;
                    }
                    else if (reader.LocalName.Equals("name"))
                        action.Name = reader.Value;
                    else if (reader.LocalName.Equals("instrumentId"))
                    {
                        // When GetByID yields null for instrumentId, the action keeps the
                        // instrument it already has instead of being given null.
                        IInstrumentDefinition instrument = (IInstrumentDefinition)activationPoint.Parent.Project.Instruments.GetByID(reader.Value);
                        if (instrument != null)
                            action.Instrument = instrument;
                    }
                    else if (reader.LocalName.Equals("orderSide"))
                    {
                        // Writing the side only for OpenPosition leaves the reversing actions with
                        // the OrderSide they were constructed with.
                        if (action.Type == ActionTypes.OpenPosition)
                            ((ICreateOrderAction)action).OrderSide = (OrderSides)DeserializeValue(typeof(int), reader.Value);
                    }
                    else if (reader.LocalName.Equals("value"))
                        action.Volume.Value = (int)DeserializeValue(typeof(int), reader.Value);
                    else if (reader.LocalName.Equals("customParameterId"))
                        action.Volume.Entity = (ICustomParameter)activationPoint.Parent.Project.CustomParameters.GetByID(reader.Value);
                    else if (reader.LocalName.Equals("limit"))
                        action.Limit.Value = (double)DeserializeValue(typeof(double), reader.Value);
                    else if (reader.LocalName.Equals("limitParameterId"))
                        action.Limit.Entity = (ICustomParameter)activationPoint.Parent.Project.CustomParameters.GetByID(reader.Value);
                    else if (reader.LocalName.Equals("stop"))
                        action.Stop.Value = (double)DeserializeValue(typeof(double), reader.Value);
                    else if (reader.LocalName.Equals("stopParameterId"))
                        action.Stop.Entity = (ICustomParameter)activationPoint.Parent.Project.CustomParameters.GetByID(reader.Value);
                    else if (reader.LocalName.Equals("isTrailingStop"))
                        action.IsTrailingStop = (Boolean)DeserializeValue(typeof(Boolean), reader.Value);
                }
                while (reader.MoveToNextAttribute());
                // Attributes missing from the file leave their fields as the new action was
                // constructed. For example, Serialize writes no limit for a fixed limit of 0, so
                // on load Limit keeps its constructed value. Volume is parsed as an int, limit and
                // stop as doubles, all with the invariant culture.
                activationPoint.Actions.Add(newAction);
            }
        }

        /// <summary>
        /// deserializes the Open position Action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializeOpenPositionAction(XmlReader reader, ActivationPointDefinition activationPoint)
        {
            // Anonymous methods let the shared reader create OpenPositionActionDefinition objects
            // both without and with the parsed ID; both attach to the activation point's own
            // action collection.
            DeserializeCreateOrderAction(reader, activationPoint, delegate (ActivationPointDefinition ap) { return new OpenPositionActionDefinition((ActionDefinitions)ap.Actions); },
                delegate (ActivationPointDefinition ap, String id) { return new OpenPositionActionDefinition((ActionDefinitions)ap.Actions, id); }
            );
        }

        /// <summary>
        /// deserializes the Close Buy and Open Sell Position Action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializeCloseBuyOpenSellAction(XmlReader reader, ActivationPointDefinition activationPoint)
        {
            // The same shared reader, building CloseBuyOpenSellPositionActionDefinition objects;
            // orderSide from the file is not applied to these.
            DeserializeCreateOrderAction(reader, activationPoint, delegate (ActivationPointDefinition ap) { return new CloseBuyOpenSellPositionActionDefinition((ActionDefinitions)ap.Actions); },
                delegate (ActivationPointDefinition ap, String id) { return new CloseBuyOpenSellPositionActionDefinition((ActionDefinitions)ap.Actions, id); });
        }

        /// <summary>
        /// deserializes the Close Sell and Open Buy Position Action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializeCloseSellOpenBuyAction(XmlReader reader, ActivationPointDefinition activationPoint)
        {
            // The same shared reader, building CloseSellOpenBuyPositionActionDefinition objects;
            // orderSide from the file is not applied to these either.
            DeserializeCreateOrderAction(reader, activationPoint, delegate (ActivationPointDefinition ap) { return new CloseSellOpenBuyPositionActionDefinition((ActionDefinitions)ap.Actions); },
                delegate (ActivationPointDefinition ap, String id) { return new CloseSellOpenBuyPositionActionDefinition((ActionDefinitions)ap.Actions, id); });
        }

        /// <summary>
        /// deserializes the Close Position Action
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="activationPoint">action's activation point</param>
        private void DeserializeClosePositionAction(XmlReader reader, ActivationPointDefinition activationPoint)
        {
            // Reads only name, instrumentId and orderSide. Serialize writes no volume, limit or
            // stop for ClosePosition, so there is nothing more to read.
            ClosePositionActionDefinition action = new ClosePositionActionDefinition((ActionDefinitions)activationPoint.Actions);
            ClosePositionActionDefinition newAction = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        newAction = new ClosePositionActionDefinition((ActionDefinitions)activationPoint.Actions, reader.Value);
                        newAction.Name = action.Name;
                        // Unlike in the shared opening-action reader, OrderSide is always copied
                        // here and read from every ClosePosition element.
                        newAction.OrderSide = action.OrderSide;
                        newAction.Instrument = action.Instrument;
                        action = newAction;
                    }
                    else if (reader.LocalName.Equals("name"))
                        action.Name = reader.Value;
                    else if (reader.LocalName.Equals("instrumentId"))
                    {
                        // An instrumentId that GetByID cannot resolve leaves the current
                        // instrument in place instead of assigning null.
                        IInstrumentDefinition instrument = (IInstrumentDefinition)activationPoint.Parent.Project.Instruments.GetByID(reader.Value);
                        if (instrument != null)
                            action.Instrument = instrument;
                    }
                    else if (reader.LocalName.Equals("orderSide"))
                        action.OrderSide = (Zalsatix.StrategyWizard.Interfaces.Model.Actions.OrderSides)DeserializeValue(typeof(int), reader.Value);
                }
                while (reader.MoveToNextAttribute());
                // Added after its attributes are applied; ClosePosition elements have no content
                // to read.
                activationPoint.Actions.Add(newAction);
            }
        }

        /// <summary>
        /// deserializes the activationPoint data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="definitions">activationPoint definition</param>
        private void DeserializeActivationPoint(XmlReader reader, EntityDefinitions definitions)
        {
            // The collection arrives as EntityDefinitions through the shared delegate type and is
            // cast to the concrete class this reader was chosen for in GetEntityDeserializator.
            ActivationPointsDefinitions activationPoints = (ActivationPointsDefinitions)definitions;
            ActivationPointDefinition activationPoint = new ActivationPointDefinition(activationPoints);
            ActivationPointDefinition newActivationPoint = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        // The condition is not assigned across directly but copied as text: the
                        // placeholder's AsString output is parsed into the new activation point's
                        // own Condition with TryParse.
                        newActivationPoint = new ActivationPointDefinition(activationPoints, reader.Value);
                        newActivationPoint.Name = activationPoint.Name;
                        newActivationPoint.EventPeriodTimeframe = activationPoint.EventPeriodTimeframe;
                        newActivationPoint.Condition.TryParse(activationPoint.Condition.AsString());
                        activationPoint = newActivationPoint;
                    }
                    else if (reader.LocalName.Equals("name"))
                        activationPoint.Name = reader.Value;
                    else if (reader.LocalName.Equals("eventTimeframe"))
                    {
                        // An empty eventTimeframe leaves the timeframe unset; Serialize omits the
                        // attribute altogether when no timeframe is set.
                        if (!String.IsNullOrEmpty(reader.Value))
                            activationPoint.EventPeriodTimeframe = (ITimeframeDefinition)activationPoints.Project.Timeframes.GetByID(reader.Value);
                    }
                    else if (reader.LocalName.Equals("condition"))
                        activationPoint.Condition.TryParse(reader.Value);
                }
                while (reader.MoveToNextAttribute());
                // The reader still sits on the last attribute, and IsEmptyElement is meant to
                // describe the element, so the reader is moved back to the element first.
                reader.MoveToElement();
                if (!reader.IsEmptyElement)
                {
                    // Actions sit inside an Actions wrapper written by SerializeDefinitions. The
                    // wrapper has no branch here, so the loop reads through it to the action
                    // elements, dispatching on their names, and stops at this activation point's
                    // end tag or, failing that, at the section's end tag.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement && (reader.LocalName.Equals("ActivationPoint") || reader.LocalName.Equals("ActivationPoints")))
                            break;
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("OpenPosition")))
                            DeserializeOpenPositionAction(reader, newActivationPoint);
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("ClosePosition")))
                            DeserializeClosePositionAction(reader, newActivationPoint);
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("CloseBuyOpenSell")))
                            DeserializeCloseBuyOpenSellAction(reader, newActivationPoint);
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("CloseSellOpenBuy")))
                            DeserializeCloseSellOpenBuyAction(reader, newActivationPoint);
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("PlaySound")))
                            DeserializePlaySoundAction(reader, newActivationPoint);
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("SendEmail")))
                            DeserializeSendEmail(reader, newActivationPoint);
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("ShowAlert")))
                            DeserializeShowAlert(reader, newActivationPoint);
                    }
                }
            }
            // Added only after its actions are read, so the collection receives the activation
            // point with its actions already attached.
            activationPoints.Add(newActivationPoint);
        }

        /// <summary>
        /// deserializes the expression data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="definitions">expression definition</param>
        private void DeserializeExpression(XmlReader reader, EntityDefinitions definitions)
        {
            // Expressions have no child elements; the formula is an attribute, parsed into the
            // expression's Formula object with TryParse.
            ExpressionsDefinitions expressions = (ExpressionsDefinitions)definitions;
            ExpressionDefinition expression = new ExpressionDefinition(expressions);
            ExpressionDefinition newExpression = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        newExpression = new ExpressionDefinition(expressions, reader.Value);
                        newExpression.Name = expression.Name;
                        // Besides Name, CalculationTimeframe and the formula are copied; the
                        // formula is passed across as text, like an activation point's condition.
                        newExpression.CalculationTimeframe = expression.CalculationTimeframe;
                        newExpression.Formula.TryParse(expression.Formula.AsString());
                        expression = newExpression;
                    }
                    else if (reader.LocalName.Equals("name"))
                        expression.Name = reader.Value;
                    else if (reader.LocalName.Equals("calculationTimeframeId"))
                    {
                        // An empty calculationTimeframeId leaves the timeframe unset; Serialize
                        // omits the attribute when none is set.
                        if (!String.IsNullOrEmpty(reader.Value))
                            expression.CalculationTimeframe = (ITimeframeDefinition)expressions.Project.Timeframes.GetByID(reader.Value);
                    }
                    else if (reader.LocalName.Equals("formula"))
                        expression.Formula.TryParse(reader.Value);
                }
                while (reader.MoveToNextAttribute());
            }
            // The new expression joins the collection with its formula already parsed.
            expressions.Add(newExpression);
        }

        /// <summary>
        /// deserializes the indicator data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="definitions">indicator definition</param>
        private void DeserializeIndicator(XmlReader reader, EntityDefinitions definitions)
        {
            // Indicators combine attributes with a nested list of parameter values, which can only
            // be read once the platform indicator configuration exists.
            IndicatorsDefinitions indicators = (IndicatorsDefinitions)definitions;
            IndicatorDefinition indicator = new IndicatorDefinition(indicators);
            IndicatorDefinition newIndicator = null;
            // Holds a datasourceType read before the configuration exists. Serialize writes
            // datasourceType before platformId, so on a normal load the value waits here:
            // datasourceType="2" is stored, then platformId creates the configuration and the
            // stored 2 is applied to it.
            DatasourceValueTypes? datasourceValueType = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        newIndicator = new IndicatorDefinition(indicators, reader.Value);
                        newIndicator.Name = indicator.Name;
                        newIndicator.Datasource = indicator.Datasource;
                        // The configuration object itself is carried across rather than rebuilt,
                        // so a configuration created from a platformId that came before id stays
                        // in effect.
                        newIndicator.PlatformIndicatorConfiguration = indicator.PlatformIndicatorConfiguration;
                        indicator = newIndicator;
                    }
                    else if (reader.LocalName.Equals("name"))
                        indicator.Name = reader.Value;
                    else if (reader.LocalName.Equals("datasourceId"))
                        indicator.Datasource = (IDataSourceDefinition)indicators.Project.DataSources.GetByID(reader.Value);
                    else if (reader.LocalName.Equals("datasourceType"))
                    {
                        // With a configuration already present, the datasource type goes straight
                        // onto it; otherwise it waits in datasourceValueType until platformId
                        // creates one.
                        if (indicator.PlatformIndicatorConfiguration != null)
                            indicator.PlatformIndicatorConfiguration.DatasourceValueType = (DatasourceValueTypes)DeserializeValue(typeof(int), reader.Value);
                        else
                            datasourceValueType = (DatasourceValueTypes)DeserializeValue(typeof(int), reader.Value);
                    }
                    else if (reader.LocalName.Equals("platformId"))
                    {
                        // Without the target platform the indicator is loaded with no configuration.
                        IPlatformAdapter platform = indicators.Project.Wizard.AvailablePlatforms.GetByID(indicators.Project.TargetPlatformID);
                        // The platform indicator is looked up by the file's platformId within the
                        // project's target platform. If that lookup fails, no configuration is
                        // created, and every Parameter child is skipped below because there is no
                        // configuration to fill.
                        IPlatformIndicator platformIndicator = platform == null ? null : platform.AvailableIndicators.GetByID(reader.Value);
                        if (platformIndicator != null)
                        {
                            // CreatePlatformIndicatorConfiguration builds the configuration from
                            // the platform indicator, and the pending datasource type is applied
                            // only afterwards so it lands on the new object.
                            indicator.PlatformIndicatorConfiguration = indicator.CreatePlatformIndicatorConfiguration(platformIndicator);
                            if (datasourceValueType != null)
                                indicator.PlatformIndicatorConfiguration.DatasourceValueType = (DatasourceValueTypes)datasourceValueType;
                        }
                    }
                }
                while (reader.MoveToNextAttribute());
                // Moves back from the last attribute to the element so IsEmptyElement describes
                // the element; an indicator written without a configuration has no Parameters
                // child and is therefore an empty element.
                reader.MoveToElement();
                if (!reader.IsEmptyElement)
                {
                    // Reads through the Parameters wrapper, which has no branch of its own, and
                    // handles each Parameter element until this indicator's end tag.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement && (reader.LocalName.Equals("Indicator") || reader.LocalName.Equals("Indicators")))
                            break;
                        else if ((reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("Parameter")))
                        {
                            // Per-parameter state, reset for each Parameter element: value is the
                            // configured slot for the parameter's ID and defaultContainer is its
                            // default slot, both found in the id branch.
                            String defaultValue = null;
                            ICustomParameterOrValue value = null;
                            String valueText = null;
                            ParameterValue defaultContainer = null;

                            // Serialize writes id first, then type, then value or
                            // customParameterId, then default. The id branch has to run first
                            // because it finds the slots the other attributes write into, so a
                            // value or default met before id is dropped. The type attribute has no
                            // branch, because DeserializeParamValue parses by the slot's own type.
                            if (reader.MoveToFirstAttribute())
                            {
                                do
                                {
                                    if (reader.LocalName.Equals("id"))
                                    {
                                        if (newIndicator.PlatformIndicatorConfiguration != null)
                                        {
                                            // GetByID finds the configured slot for this parameter
                                            // ID; the customParameterId and value attributes write
                                            // into it.
                                            value = newIndicator.PlatformIndicatorConfiguration.GetByID(reader.Value);
                                            // A parameter the indicator no longer has gives null and is skipped.
                                            if (value != null)
                                            {
                                                if (value.IsValue && defaultValue != null)
                                                    DeserializeParamValue(defaultValue, (ParameterValue)value.Value);
                                            }

                                            // Looks up the default slot for the same parameter ID;
                                            // the default attribute fills it, and no default is
                                            // applied when the slot is null.
                                            defaultContainer = (ParameterValue)newIndicator.PlatformIndicatorConfiguration.GetDefaultByID(reader.Value);
                                            if (defaultContainer != null && valueText != null)
                                                DeserializeParamValue(valueText, (ParameterValue)value.Value);
                                        }
                                    }
                                    else if (reader.LocalName.Equals("customParameterId"))
                                    {
                                        // Turns the slot into a custom-parameter reference,
                                        // resolved against the project's custom parameters, which
                                        // were loaded in the earlier top-level Parameters section.
                                        if (value != null)
                                            value.SetupAsCustomParameter((ICustomParameter)(newIndicator.Parent.Project.CustomParameters.GetByID(reader.Value)));
                                    }
                                    else if (reader.LocalName.Equals("value"))
                                    {
                                        // Parses the text according to the slot's value type; for
                                        // an Integer slot, value="14" stores 14.
                                        if (value != null)
                                            DeserializeParamValue(reader.Value, (ParameterValue)value.Value);
                                    }
                                    else if (reader.LocalName.Equals("default"))
                                    {
                                        // Parsed the same way into the default slot; when the file
                                        // has no default attribute, the default slot keeps its
                                        // configured content.
                                        if (defaultContainer != null)
                                            DeserializeParamValue(reader.Value, defaultContainer);
                                    }
                                }
                                while (reader.MoveToNextAttribute());
                            }
                        }
                    }
                }
            }
            // The indicator joins the collection with its configuration and parameter values
            // already in place.
            indicators.Add(newIndicator);
        }

        /// <summary>
        /// deserializes the custom parameters data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="definitions">custom parameter definition</param>
        private void DeserializeCustomParameter(XmlReader reader, EntityDefinitions definitions)
        {
            // Custom parameters carry a value type, optional minimum and maximum bounds and a
            // default, all as attributes.
            CustomParameters customParameters = (CustomParameters)definitions;
            CustomParameter customParameter = new CustomParameter(customParameters);
            CustomParameter newCustomParameter = null;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        newCustomParameter = new CustomParameter(customParameters, reader.Value);
                        newCustomParameter.Name = customParameter.Name;
                        // The value type is copied first, ahead of the bounds and the default that
                        // are copied after it with SetBy.
                        newCustomParameter.ValueType = customParameter.ValueType;

                        // Each restriction flag is copied together with its bound, and the bound
                        // only when the flag is set.
                        newCustomParameter.HasMaxValueRestriction = customParameter.HasMaxValueRestriction;
                        if (newCustomParameter.HasMaxValueRestriction)
                        {
                            ((ParameterValue)newCustomParameter.MaxValue).SetBy(customParameter.MaxValue);
                        }

                        newCustomParameter.HasMinValueRestriction = customParameter.HasMinValueRestriction;
                        if (newCustomParameter.HasMinValueRestriction)
                        {
                            ((ParameterValue)newCustomParameter.MinValue).SetBy(customParameter.MinValue);
                        }

                        // The default is copied only when the placeholder actually holds one.
                        if (!customParameter.DefaultValue.IsEmpty)
                        {
                            ((ParameterValue)newCustomParameter.DefaultValue).SetBy(customParameter.DefaultValue);
                        }

                        customParameter = newCustomParameter;
                    }
                    else if (reader.LocalName.Equals("name"))
                    {
                        customParameter.Name = reader.Value;
                    }
                    else if (reader.LocalName.Equals("min"))
                    {
                        // The presence of min turns the restriction on. Serialize writes min only
                        // for a restricted, non-empty bound, and the flag is not reset here when
                        // min is absent.
                        customParameter.HasMinValueRestriction = true;
                        DeserializeParamValue(reader.Value, (ParameterValue)customParameter.MinValue);
                    }
                    else if (reader.LocalName.Equals("max"))
                    {
                        // The same rule for max: reading the attribute sets the restriction, and
                        // its absence leaves the flag as it was.
                        customParameter.HasMaxValueRestriction = true;
                        DeserializeParamValue(reader.Value, (ParameterValue)customParameter.MaxValue);
                    }
                    else if (reader.LocalName.Equals("default"))
                    {
                        // Parsed according to the DefaultValue slot's type through
                        // DeserializeParamValue.
                        DeserializeParamValue(reader.Value, (ParameterValue)customParameter.DefaultValue);
                    }
                    else if (reader.LocalName.Equals("type"))
                    {
                        // Other numeric attributes go through DeserializeValue, where int.Parse
                        // throws a framework exception on bad text; type is checked with TryParse
                        // instead, so type="abc" raises ProjectFileFormatException with the
                        // resource message. Serialize writes type ahead of min, max and default,
                        // so ValueType is set before those values are parsed.
                        int value;
                        if (int.TryParse(reader.Value, out value))
                            customParameter.ValueType = (PlatformValueTypes)value;
                        else
                            throw new ProjectFileFormatException(Resources.ERR_FILE_FORMAT);
                    }
                }
                while (reader.MoveToNextAttribute());
            }
            // The parameter joins the collection with its bounds and default already set.
            customParameters.Add(newCustomParameter);
        }

        /// <summary>
        /// deserializes the datasource's data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="definitions">datasource definition</param>
        private void DeserializeDatasource(XmlReader reader, EntityDefinitions definitions)
        {
            // Instrument and timeframe are resolved by ID against sections already loaded, which
            // is why Serialize writes Timeframes and Instruments before Datasources.
            DataSourcesDefinitions datasources = (DataSourcesDefinitions)definitions;
            DataSourceDefinition datasource = new DataSourceDefinition(datasources);
            DataSourceDefinition newDatasource = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        // All five fields that can precede id are copied: name, instrument,
                        // timeframe, price type and stream type.
                        newDatasource = new DataSourceDefinition(datasources, reader.Value);
                        newDatasource.Name = datasource.Name;
                        newDatasource.InstrumentDefinition = datasource.InstrumentDefinition;
                        newDatasource.TimeframeDefinition = datasource.TimeframeDefinition;
                        newDatasource.PriceType = datasource.PriceType;
                        newDatasource.StreamType = datasource.StreamType;
                        datasource = newDatasource;
                    }
                    else if (reader.LocalName.Equals("name"))
                        datasource.Name = reader.Value;
                    else if (reader.LocalName.Equals("instrumentId"))
                    {
                        // Each attribute here is applied only when non-empty, so an empty value
                        // leaves the field as constructed or copied, and int.Parse never receives
                        // empty text for the price or stream type.
                        if (!String.IsNullOrEmpty(reader.Value))
                            datasource.InstrumentDefinition = (IInstrumentDefinition)datasources.Project.Instruments.GetByID(reader.Value);
                    }
                    else if (reader.LocalName.Equals("timeframeId"))
                    {
                        if (!String.IsNullOrEmpty(reader.Value))
                            datasource.TimeframeDefinition = (ITimeframeDefinition)datasources.Project.Timeframes.GetByID(reader.Value);
                    }
                    else if (reader.LocalName.Equals("priceType"))
                    {
                        // Price and stream types are stored as the int values of their enums and
                        // cast back after an invariant-culture parse.
                        if (!String.IsNullOrEmpty(reader.Value))
                            datasource.PriceType = (PriceTypes)DeserializeValue(typeof(int), reader.Value);
                    }
                    else if (reader.LocalName.Equals("streamType"))
                    {
                        if (!String.IsNullOrEmpty(reader.Value))
                            datasource.StreamType = (DataSourceStreamTypes)DeserializeValue(typeof(int), reader.Value);
                    }
                }
                while (reader.MoveToNextAttribute());
            }
            datasources.Add(newDatasource);
        }

        /// <summary>
        /// deserializes the instrument's data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="definitions">instrument definition</param>
        private void DeserializeInstrument(XmlReader reader, EntityDefinitions definitions)
        {
            // Instruments are name and platform-ID pairs with no references to other entities.
            InstrumentsDefinitions instruments = (InstrumentsDefinitions)definitions;
            InstrumentDefinition instrument = new InstrumentDefinition(instruments);
            InstrumentDefinition newInstrument = null;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        // The current-context instrument is not read from the file. On that ID the
                        // method returns at once and adds nothing, and any attributes already read
                        // for this element are dropped together with the placeholder.
                        if (instruments.CURRENT_CONTEXT_INSTRUMENT_ID.Equals(reader.Value)) // defines the currentcontext
                            return;

                        // Only Name and PlatformInstrumentID can precede id, so they are the
                        // fields copied.
                        newInstrument = new InstrumentDefinition(instruments, reader.Value);
                        newInstrument.Name = instrument.Name;
                        newInstrument.PlatformInstrumentID = instrument.PlatformInstrumentID;
                        instrument = newInstrument;
                    }
                    else if (reader.LocalName.Equals("name"))
                        instrument.Name = reader.Value;
                    else if (reader.LocalName.Equals("platformId"))
                        instrument.PlatformInstrumentID = reader.Value;
                }
                while (reader.MoveToNextAttribute());
            }
            // Reached only for IDs other than the current-context one.
            instruments.Add(newInstrument);
        }

        /// <summary>
        /// deserializes the timeframe's data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="definitions">timeframe definition</param>
        private void DeserializeTimeframe(XmlReader reader, EntityDefinitions definitions)
        {
            // Timeframes are read like instruments, plus a flag for whether tick timeframes may be
            // selected.
            TimeframesDefinitions timeframes = (TimeframesDefinitions)definitions;
            TimeframeDefinition timeframe = new TimeframeDefinition(timeframes);
            TimeframeDefinition newTimeframe = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                    {
                        // As with instruments, the current-context timeframe returns early without
                        // being added, dropping anything already read for this element.
                        if (timeframes.CURRENT_CONTEXT_TIMEFRAME_ID.Equals(reader.Value)) // defines the currentcontext
                            return;

                        newTimeframe = new TimeframeDefinition(timeframes, reader.Value);
                        newTimeframe.Name = timeframe.Name;
                        newTimeframe.PlatformTimeframeID = timeframe.PlatformTimeframeID;
                        // IsTickTimeframeSelectAllowed is copied too, because tickAllowed can come
                        // before id.
                        newTimeframe.IsTickTimeframeSelectAllowed = timeframe.IsTickTimeframeSelectAllowed;
                        timeframe = newTimeframe;
                    }
                    else if (reader.LocalName.Equals("tickAllowed"))
                        timeframe.IsTickTimeframeSelectAllowed = (Boolean)DeserializeValue(typeof(Boolean), reader.Value);
                    else if (reader.LocalName.Equals("name"))
                        timeframe.Name = reader.Value;
                    else if (reader.LocalName.Equals("platformId"))
                        timeframe.PlatformTimeframeID = reader.Value;
                }
                while (reader.MoveToNextAttribute());
            }
            // Reached only for IDs other than the current-context one.
            timeframes.Add(newTimeframe);
        }

        /// <summary>
        /// deserializes the definitions section
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="project">project definition</param>
        /// <param name="sDefinitionsName">definition's section name</param>
        /// <param name="sDefinitionItemName">definition item name</param>
        /// <param name="definitions">definitions</param>
        private void ReadDefinitions(XmlReader reader, Project project, String sDefinitionsName, String sDefinitionItemName, EntityDefinitions definitions)
        {
            // The reader stands on the section's start tag here; the item reader is chosen once
            // for the whole section.
            DeserializeEntityDelegate deserializeEntityMethod = GetEntityDeserializator(definitions);
            // An empty section such as <Timeframes /> has no end tag, so without this check the
            // loop below would read on into later sections looking for one.
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    // Item elements go to the chosen reader, which leaves the reader on the item's
                    // last attribute or at its end tag; elements with other names are passed over.
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals(sDefinitionItemName))
                        deserializeEntityMethod(reader, definitions);
                    // Not an else branch, so the end check also runs on the node where the item
                    // reader stopped, and an item reader that halts on the section's end tag still
                    // ends this loop.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName.Equals(sDefinitionsName))
                        break;
                }
            }
        }

        /// <summary>
        /// deserialize the property data & set the value of the project's property with the same id
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="project">project definition</param>
        private void ReadPropertyData(XmlReader reader, Project project)
        {
            // Collects id and value in any order and applies them only after all attributes are
            // read; id is the ProjectProperties number that SerializeProperty wrote.
            ProjectProperties? property = null;
            String value = null;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("id"))
                        property = (ProjectProperties)DeserializeValue(typeof(int), reader.Value);
                    else if (reader.LocalName.Equals("value"))
                        value = reader.Value;
                }
                while (reader.MoveToNextAttribute());
            }
            IProjectProperty newProperty = null;
            // A Property without id is ignored; one without value leaves the existing property
            // value untouched.
            if (property != null)
            {
                // Properties are looked up in the project's existing set rather than created, so
                // values go only to IDs the project already knows.
                newProperty = project.Properties.GetByID((ProjectProperties)property);
                // The text is parsed according to the property's own Type, so a Boolean property
                // with value "True" gets true; a Type that DeserializeValue does not handle gets
                // null.
                if (value != null)
                    newProperty.Value = DeserializeValue(newProperty.Type, value);
            }
        }

        /// <summary>
        /// deserialize the properties data -> see ReadPropertyData
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="project">project definition</param>
        private void ReadPropertiesData(XmlReader reader, Project project)
        {
            // Walks the Properties section, passing each Property element to ReadPropertyData, and
            // returns at the section's end tag.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName.Equals("Properties"))
                    return;
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName.Equals("Property"))
                    ReadPropertyData(reader, project);
            }
        }

        /// <summary>
        /// deserialize the project's data
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="project">project definition</param>
        private void ReadProjectData(XmlReader reader, Project project)
        {
            // Reads the root element's name and platform attributes and ignores any others; the
            // reader is left on the last attribute, and the caller's next Read moves past the
            // element.
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (reader.LocalName.Equals("name"))
                        project.Name = reader.Value;
                    else if (reader.LocalName.Equals("platform"))
                        project.TargetPlatformID = reader.Value;
                }
                while (reader.MoveToNextAttribute());
            }
        }

        /// <summary>
        /// serializes the show alert message action's data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="action">show alert message action</param>
        private void SerializeShowAlertMessageActionData(XmlWriter writer, IShowAlertAction action)
        {
            // Like every writer here, this one writes id before any other attribute, so the
            // readers can put later attributes straight onto the ID-bearing object.
            writer.WriteStartElement("ShowAlert");
            writer.WriteAttributeString("id", action.ID);
            writer.WriteAttributeString("name", action.Name);
            writer.WriteAttributeString("allowStop", SerializeValue(typeof(Boolean), action.AllowUserToStop));
            // The instrument must be set, since its ID is read without a null check.
            writer.WriteAttributeString("instrumentId", action.Instrument.ID);
            // The message is written as element text, not as an attribute, and WriteString escapes
            // special characters so the text cannot be taken for markup.
            writer.WriteString(action.Message);
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the send email message action's data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="action">send email message action</param>
        private void SerializeSendEmailMessageActionData(XmlWriter writer, ISendEmailAction action)
        {
            writer.WriteStartElement("SendEmail");
            writer.WriteAttributeString("id", action.ID);
            writer.WriteAttributeString("name", action.Name);
            // The subject is an attribute, while the message, like an alert's, is element text
            // that the reader collects with ReadString.
            writer.WriteAttributeString("subject", action.Subject);
            writer.WriteString(action.Message);
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the play sound signal action's data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="action">play sound signal action</param>
        private void SerializePlaySoundSignalActionData(XmlWriter writer, IPlaySoundAction action)
        {
            writer.WriteStartElement("PlaySound");
            writer.WriteAttributeString("id", action.ID);
            writer.WriteAttributeString("name", action.Name);
            // SoundFileOption is written as its int value, and the reader casts that number back
            // to the enum.
            writer.WriteAttributeString("option", SerializeValue(typeof(int), action.SoundFileOption));
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the "create order action" data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="action">"create order action"</param>
        private void SerializeCreateOrderActionData(XmlWriter writer, ICreateOrderAction action)
        {
            // The element name comes from the action type, and DeserializeActivationPoint
            // dispatches on that name to pick a reader.
            switch (action.Type)
            {
                case ActionTypes.OpenPosition:
                    writer.WriteStartElement("OpenPosition");
                    break;
                case ActionTypes.ClosePosition:
                    writer.WriteStartElement("ClosePosition");
                    break;
                case ActionTypes.CloseBuyOpenSell:
                    writer.WriteStartElement("CloseBuyOpenSell");
                    break;
                case ActionTypes.CloseSellOpenBuy:
                    writer.WriteStartElement("CloseSellOpenBuy");
                    break;
                // Any other type returns before a start element is written, so nothing is emitted
                // and no end tag is left unmatched.
                default:
                    return;
            }
            writer.WriteAttributeString("id", action.ID);
            writer.WriteAttributeString("name", action.Name);
            writer.WriteAttributeString("instrumentId", action.Instrument.ID);
            // orderSide is written for all four types, but on load it is applied only to actions
            // whose Type is OpenPosition or ClosePosition.
            writer.WriteAttributeString("orderSide", SerializeValue(typeof(int), action.OrderSide));

            // ClosePosition gets no volume, limit or stop; the other three types are treated as
            // IOpenPositionAction.
            if (action.Type == ActionTypes.OpenPosition || action.Type == ActionTypes.CloseBuyOpenSell || action.Type == ActionTypes.CloseSellOpenBuy)
            {
                IOpenPositionAction openAction = (IOpenPositionAction)action;
                // Volume goes out either as a fixed integer under value or as a custom-parameter
                // reference under customParameterId, never both.
                if (openAction.Volume.IsValue)
                    writer.WriteAttributeString("value", SerializeValue(typeof(int), openAction.Volume.Value));
                else
                    writer.WriteAttributeString("customParameterId", openAction.Volume.Entity.ID);

                // A fixed limit of 0 or less is not written: Limit.Value 0 gives no limit
                // attribute, while 25.5 gives limit="25.5" in invariant format. A parameter-based
                // limit is always written.
                if (openAction.Limit.IsValue)
                {
                    if (openAction.Limit.Value > 0)
                        writer.WriteAttributeString("limit", SerializeValue(typeof(double), openAction.Limit.Value));
                }
                else
                    writer.WriteAttributeString("limitParameterId", openAction.Limit.Entity.ID);

                if (openAction.Stop.IsValue)
                {
                    // isTrailingStop is written only with a positive fixed stop or with a stop
                    // parameter, so a file with no stop has no trailing flag either.
                    if (openAction.Stop.Value > 0)
                    {
                        writer.WriteAttributeString("stop", SerializeValue(typeof(double), openAction.Stop.Value));
                        writer.WriteAttributeString("isTrailingStop", SerializeValue(typeof(Boolean), openAction.IsTrailingStop));
                    }
                }
                else
                {
                    writer.WriteAttributeString("stopParameterId", openAction.Stop.Entity.ID);
                    writer.WriteAttributeString("isTrailingStop", SerializeValue(typeof(Boolean), openAction.IsTrailingStop));
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the Action
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the action</param>
        private void SerializeAction(XmlWriter writer, IModelEntity entity)
        {
            // Dispatches on ActionTypes: the four order types share one writer, the other three
            // have their own, and any other type writes nothing.
            IAction action = (IAction)entity;
            switch (action.Type)
            {
                case ActionTypes.OpenPosition:
                case ActionTypes.ClosePosition:
                case ActionTypes.CloseBuyOpenSell:
                case ActionTypes.CloseSellOpenBuy:
                    // Each of these four types produces its own element name inside the shared
                    // writer.
                    SerializeCreateOrderActionData(writer, (ICreateOrderAction)action);
                    break;
                case ActionTypes.PlaySoundSignal:
                    SerializePlaySoundSignalActionData(writer, (IPlaySoundAction)action);
                    break;
                case ActionTypes.SendEmailMessage:
                    SerializeSendEmailMessageActionData(writer, (ISendEmailAction)action);
                    break;
                case ActionTypes.ShowAlertMessage:
                    SerializeShowAlertMessageActionData(writer, (IShowAlertAction)action);
                    break;
            }
        }

        /// <summary>
        /// serializes the activationpoint & its subsections
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the activationPoint</param>
        private void SerializeActivationPoint(XmlWriter writer, IModelEntity entity)
        {
            // Writes the activation point's attributes and then its actions as a nested section.
            IActivationPointDefinition activationPoint = (IActivationPointDefinition)entity;
            writer.WriteStartElement("ActivationPoint");

            writer.WriteAttributeString("id", activationPoint.ID);
            writer.WriteAttributeString("name", activationPoint.Name);
            // eventTimeframe is omitted when none is set, and the reader then leaves the timeframe
            // unset.
            if (activationPoint.EventPeriodTimeframe != null)
                writer.WriteAttributeString("eventTimeframe", activationPoint.EventPeriodTimeframe.ID);
            // The condition is stored as the text AsString produces and parsed back with TryParse
            // on load.
            writer.WriteAttributeString("condition", activationPoint.Condition.AsString());

            //activationPoint actions
            SerializeDefinitions(writer, ((ModelEntity)entity).Parent.Project, "Actions", activationPoint.Actions);

            // Because an Actions element is always written inside, an activation point is never an
            // empty element, so the reader's child loop always runs to its end tag.
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the expression's data 
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the expression</param>
        private void SerializeExpression(XmlWriter writer, IModelEntity entity)
        {
            // Expressions are written entirely as attributes, with the formula stored as the text
            // AsString produces.
            IExpressionDefinition expression = (IExpressionDefinition)entity;
            writer.WriteStartElement("Expression");

            writer.WriteAttributeString("id", expression.ID);
            writer.WriteAttributeString("name", expression.Name);
            // calculationTimeframeId is omitted when no timeframe is set.
            if (expression.CalculationTimeframe != null)
                writer.WriteAttributeString("calculationTimeframeId", expression.CalculationTimeframe.ID);
            writer.WriteAttributeString("formula", expression.Formula.AsString());

            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the indicator & its subsections
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the indicator</param>
        private void SerializeIndicator(XmlWriter writer, IModelEntity entity)
        {
            // Writes the indicator and, when its configuration still points to a platform
            // indicator, that configuration's parameter values.
            IIndicatorDefinition indicator = (IIndicatorDefinition)entity;
            writer.WriteStartElement("Indicator");
            writer.WriteAttributeString("id", indicator.ID);
            writer.WriteAttributeString("name", indicator.Name);
            // datasourceId is omitted when no datasource is set.
            if (indicator.Datasource != null)
                writer.WriteAttributeString("datasourceId", indicator.Datasource.ID);
            // A configuration whose indicator the platform no longer offers is written as none,
            // as loading would skip it.
            if (indicator.PlatformIndicatorConfiguration != null && indicator.PlatformIndicatorConfiguration.Indicator != null)
            {
                // datasourceType comes before platformId; the reader stores it until platformId
                // has created the configuration and then applies it.
                writer.WriteAttributeString("datasourceType", ((int)indicator.PlatformIndicatorConfiguration.DatasourceValueType).ToString());
                writer.WriteAttributeString("platformId", indicator.PlatformIndicatorConfiguration.Indicator.ID);

                writer.WriteStartElement("Parameters");
                // One Parameter element goes out per parameter of the platform indicator, in the
                // platform's order and with its type; the reader matches them by id, not by
                // position.
                foreach (IPlatformIndicatorParameter parameter in indicator.PlatformIndicatorConfiguration.Indicator.Parameters)
                {
                    writer.WriteStartElement("Parameter");
                    writer.WriteAttributeString("id", parameter.ID);
                    writer.WriteAttributeString("type", SerializeValue(typeof(int), parameter.ValueType));

                    ICustomParameterOrValue value = indicator.PlatformIndicatorConfiguration.GetByID(parameter.ID);
                    if (value != null)
                    {
                        // A fixed, non-empty value is written as value and a custom-parameter
                        // reference as customParameterId; a fixed but empty value writes neither,
                        // and on load that slot stays as the configuration created it.
                        if (value.IsValue && !value.Value.IsEmpty)
                            writer.WriteAttributeString("value", SerializeParamValue(value.Value));
                        else
                        {
                            if (!value.IsValue)
                                writer.WriteAttributeString("customParameterId", value.Entity.ID);
                        }
                    }
                    IParameterValue defaultValue = indicator.PlatformIndicatorConfiguration.GetDefaultByID(parameter.ID);
                    // The default is written only when a default slot exists and holds a value.
                    if (defaultValue != null && !defaultValue.IsEmpty)
                        writer.WriteAttributeString("default", SerializeParamValue(defaultValue));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the custom parameter's data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the custom param</param>
        private void SerializeCustomParameter(XmlWriter writer, IModelEntity entity)
        {
            // Writes a custom parameter with its type and any bounds and default, all as
            // attributes.
            ICustomParameter customParameter = (ICustomParameter)entity;
            writer.WriteStartElement("Parameter");
            writer.WriteAttributeString("id", customParameter.ID);
            writer.WriteAttributeString("name", customParameter.Name);
            // type is the PlatformValueTypes number and comes before min, max and default, so the
            // reader sets ValueType before parsing them.
            writer.WriteAttributeString("type", ((int)customParameter.ValueType).ToString());
            // A bound is written only when its restriction is on and the value is not empty; a
            // restricted but empty max writes no max attribute.
            if (customParameter.HasMinValueRestriction && !customParameter.MinValue.IsEmpty)
                writer.WriteAttributeString("min", SerializeParamValue(customParameter.MinValue));
            if (customParameter.HasMaxValueRestriction && !customParameter.MaxValue.IsEmpty)
                writer.WriteAttributeString("max", SerializeParamValue(customParameter.MaxValue));
            if (!customParameter.DefaultValue.IsEmpty)
                writer.WriteAttributeString("default", SerializeParamValue(customParameter.DefaultValue));
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the datasource's data 
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the datasource</param>
        private void SerializeDatasource(XmlWriter writer, IModelEntity entity)
        {
            // Instrument and timeframe must both be set, since their IDs are read without null
            // checks; price and stream types are written as ints.
            IDataSourceDefinition datasource = (IDataSourceDefinition)entity;
            writer.WriteStartElement("Datasource");
            writer.WriteAttributeString("id", datasource.ID);
            writer.WriteAttributeString("name", datasource.Name);
            writer.WriteAttributeString("instrumentId", datasource.InstrumentDefinition.ID);
            writer.WriteAttributeString("priceType", ((int)datasource.PriceType).ToString());
            writer.WriteAttributeString("streamType", ((int)datasource.StreamType).ToString());
            writer.WriteAttributeString("timeframeId", datasource.TimeframeDefinition.ID);
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the instrument's data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the instrument</param>
        private void SerializeInstrument(XmlWriter writer, IModelEntity entity)
        {
            // Instruments need no lookups; the platform ID is written as given.
            IInstrumentDefinition instrument = (IInstrumentDefinition)entity;
            writer.WriteStartElement("Instrument");
            writer.WriteAttributeString("id", instrument.ID);
            writer.WriteAttributeString("name", instrument.Name);
            writer.WriteAttributeString("platformId", instrument.PlatformInstrumentID);
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the timeframe's data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="entity">the timeframe</param>
        private void SerializeTimeframe(XmlWriter writer, IModelEntity entity)
        {
            // tickAllowed is written as the invariant text of the boolean, which Boolean.Parse
            // reads back.
            ITimeframeDefinition timeframe = (ITimeframeDefinition)entity;
            writer.WriteStartElement("Timeframe");
            writer.WriteAttributeString("id", timeframe.ID);
            writer.WriteAttributeString("tickAllowed", SerializeValue(typeof(Boolean), timeframe.IsTickTimeframeSelectAllowed));
            writer.WriteAttributeString("name", timeframe.Name);
            writer.WriteAttributeString("platformId", timeframe.PlatformTimeframeID);
            writer.WriteEndElement();
        }

        /// <summary>
        /// serializes the definitions section
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="project">project definition</param>
        /// <param name="sCollectionName">section name</param>
        /// <param name="definitions">definitions</param>
        private void SerializeDefinitions(XmlWriter writer, IStrategyProject project, String sCollectionName, IDefinitions definitions)
        {
            // The section element is written even when the collection is empty or no writer
            // matches it, so every section name appears in the file.
            writer.WriteStartElement(sCollectionName);
            SerializeEntityDelegate serializeEntityMethod = GetEntitySerializator(definitions);
            if (serializeEntityMethod != null)
            {
                foreach (IModelEntity entity in definitions)
                {
                    // Entities are written in the collection's enumeration order, and
                    // ReadDefinitions adds them back in file order.
                    serializeEntityMethod(writer, entity);
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// searches a deserializer method for an entity in the collection
        /// </summary>
        /// <param name="definitions">definitions</param>
        /// <returns>the entity deserializer, if not resolved returns null</returns>
        private DeserializeEntityDelegate GetEntityDeserializator(EntityDefinitions definitions)
        {
            // Chosen by the collection's concrete class, because each reader casts to it. Actions
            // have no entry here, since DeserializeActivationPoint reads them itself.
            if (definitions is TimeframesDefinitions)
                return DeserializeTimeframe;
            else if (definitions is InstrumentsDefinitions)
                return DeserializeInstrument;
            else if (definitions is DataSourcesDefinitions)
                return DeserializeDatasource;
            else if (definitions is CustomParameters)
                return DeserializeCustomParameter;
            else if (definitions is IndicatorsDefinitions)
                return DeserializeIndicator;
            else if (definitions is ExpressionsDefinitions)
                return DeserializeExpression;
            else if (definitions is ActivationPointsDefinitions)
                return DeserializeActivationPoint;
            else
                return null;
        }

        /// <summary>
        /// searches a serializer method for an entity in the collection
        /// </summary>
        /// <param name="definitions">the collection</param>
        /// <returns>the entity serializer, if not resolved returns null</returns>
        private SerializeEntityDelegate GetEntitySerializator(IDefinitions definitions)
        {
            // Matched by interface. The Actions entry lets SerializeActivationPoint reuse
            // SerializeDefinitions for its action list.
            if (definitions is ITimeframesDefinitions)
                return SerializeTimeframe;
            else if (definitions is IInstrumentsDefinitions)
                return SerializeInstrument;
            else if (definitions is IDataSourcesDefinitions)
                return SerializeDatasource;
            else if (definitions is ICustomParameters)
                return SerializeCustomParameter;
            else if (definitions is IIndicatorsDefinitions)
                return SerializeIndicator;
            else if (definitions is IExpressionsDefinitions)
                return SerializeExpression;
            else if (definitions is IActivationPointsDefinitions)
                return SerializeActivationPoint;
            else if (definitions is IActionDefinitions)
                return SerializeAction;
            else
                return null;
        }

        /// <summary>
        /// serializes the properties section
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="project">project definition</param>
        private void SerializeProperties(XmlWriter writer, IStrategyProject project)
        {
            // Every project property is written, in the order the project enumerates them.
            writer.WriteStartElement("Properties");
            foreach (IProjectProperty property in project.Properties)
            {
                SerializeProperty(writer, property);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// serialize the property data
        /// </summary>
        /// <param name="writer">xml writer</param>
        /// <param name="property">property definition</param>
        private void SerializeProperty(XmlWriter writer, IProjectProperty property)
        {
            writer.WriteStartElement("Property");
            // The ID is the int value of the ProjectProperties member, and the value uses the
            // format SerializeValue gives the property's Type.
            writer.WriteAttributeString("id", ((int)property.ID).ToString());
            writer.WriteAttributeString("value", SerializeValue(property.Type, property.Value));
            writer.WriteEndElement();//property
        }

        /// <summary>
        /// deserializes the parameter date
        /// </summary>
        /// <param name="sData">the data of the parameter</param>
        /// <param name="value">then platform's value</param>
        private void DeserializeParamValue(String sData, ParameterValue value)
        {
            // Null and empty text are handled first. For a String slot, null empties it while ""
            // stores an empty string; for any other type both empty the slot, so the typed parsing
            // below never sees empty text.
            if (String.IsNullOrEmpty(sData))
            {
                if (value.Type.Equals(PlatformValueTypes.String))
                {
                    if (sData == null)
                        value.Empty();
                    else
                        value.SetString((String)DeserializeValue(typeof(String), sData));
                    return;
                }

                value.Empty();

                return;
            }
            // Otherwise the text is parsed by the slot's own Type through DeserializeValue: "1.5"
            // into a Double slot sets 1.5, "True" into a Boolean slot sets true, and Color travels
            // as an int. Any other Type leaves the slot unchanged.
            switch (value.Type)
            {
                case PlatformValueTypes.Boolean:
                    value.SetBoolean((Boolean)DeserializeValue(typeof(Boolean), sData));
                    break;
                case PlatformValueTypes.Color:
                    value.SetColor((int)DeserializeValue(typeof(int), sData));
                    break;
                case PlatformValueTypes.Date:
                    value.SetDateTime((DateTime)DeserializeValue(typeof(DateTime), sData));
                    break;
                case PlatformValueTypes.Double:
                    value.SetDouble((double)DeserializeValue(typeof(double), sData));
                    break;
                case PlatformValueTypes.File:
                    value.SetFile((String)DeserializeValue(typeof(String), sData));
                    break;
                case PlatformValueTypes.Integer:
                    value.SetInteger((int)DeserializeValue(typeof(int), sData));
                    break;
                case PlatformValueTypes.String:
                    value.SetString((String)DeserializeValue(typeof(String), sData));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// deserialize the value
        /// </summary>
        /// <param name="type">type of the value</param>
        /// <param name="sValue">value of the string form</param>
        /// <returns>converted value; default = null</returns>
        private Object DeserializeValue(Type type, String sValue)
        {
            // Numbers and dates use the invariant culture, matching SerializeValue, so "2.5" is
            // read as 2.5 whatever the machine's decimal separator. Malformed text makes the
            // framework parse methods throw, and any type not listed here returns null.
            if (type.Equals(typeof(int)))
                return int.Parse(sValue, CultureInfo.InvariantCulture);
            if (type.Equals(typeof(double)))
                return double.Parse(sValue, CultureInfo.InvariantCulture);
            if (type.Equals(typeof(DateTime)))
                return DateTime.Parse(sValue, CultureInfo.InvariantCulture);
            if (type.Equals(typeof(float)))
                return float.Parse(sValue, CultureInfo.InvariantCulture);
            // Boolean.Parse accepts "true" or "false" in any letter case, which covers the "True"
            // and "False" that SerializeValue writes.
            if (type.Equals(typeof(Boolean)))
                return Boolean.Parse(sValue);
            if (type.Equals(typeof(String)))
                return sValue;
            return null;
        }

        /// <summary>
        /// serialize the value
        /// </summary>
        /// <param name="type">type of value</param>
        /// <param name="value">value</param>
        /// <returns>serialized value; default = empty string</returns>
        private String SerializeValue(Type type, object value)
        {
            // A null value becomes an empty string before any cast is tried.
            if (value == null)
                return String.Empty;
            // Enum values passed with typeof(int), such as SoundFileOption and OrderSide, are
            // unboxed straight to int, which the runtime allows when the enum's underlying type is
            // int.
            if (type.Equals(typeof(int)))
                return ((int)value).ToString(CultureInfo.InvariantCulture);
            if (type.Equals(typeof(double)))
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            if (type.Equals(typeof(DateTime)))
                return ((DateTime)value).ToString(CultureInfo.InvariantCulture);
            if (type.Equals(typeof(float)))
                return ((float)value).ToString(CultureInfo.InvariantCulture);
            if (type.Equals(typeof(Boolean)))
                return ((Boolean)value).ToString(CultureInfo.InvariantCulture);
            if (type.Equals(typeof(string)))
                return (string)value;
            // Types without a branch fall back to ToString, with no culture given.
            return value.ToString();
        }

        /// <summary>
        /// serialize the value
        /// </summary>
        /// <param name="value">the parameter value</param>
        /// <returns>serialized value; default = empty string</returns>
        private String SerializeParamValue(IPlatformValue value)
        {
            // A null or empty value becomes an empty string, which DeserializeParamValue turns
            // back into an empty slot for every type except String.
            if (value == null || value.IsEmpty)
                return String.Empty;
            switch (value.Type)
            {
                case PlatformValueTypes.Boolean:
                    return SerializeValue(typeof(Boolean), value.GetBoolean());
                case PlatformValueTypes.Color:
                    // Color is stored as an int, the same form DeserializeParamValue reads back
                    // with SetColor.
                    return SerializeValue(typeof(int), value.GetColor());
                case PlatformValueTypes.Date:
                    return SerializeValue(typeof(DateTime), value.GetDateTime());
                case PlatformValueTypes.Double:
                    return SerializeValue(typeof(double), value.GetDouble());
                case PlatformValueTypes.File:
                    return SerializeValue(typeof(String), value.GetFile());
                case PlatformValueTypes.Integer:
                    return SerializeValue(typeof(int), value.GetInteger());
                case PlatformValueTypes.String:
                    return SerializeValue(typeof(String), value.GetString());
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Let DeserializeCreateOrderAction build the right concrete action class without knowing
        /// it: one delegate builds the placeholder and the other builds the action with its parsed
        /// ID.
        /// </summary>
        delegate IOpenPositionAction CreateActionDelegate(ActivationPointDefinition activationPoint);
        delegate IOpenPositionAction CreateActionWithIDDelegate(ActivationPointDefinition activationPoint, string id);
        /// <summary>
        /// Signatures of the per-entity readers and writers returned by GetEntityDeserializator and
        /// GetEntitySerializator.
        /// </summary>
        delegate void DeserializeEntityDelegate(XmlReader reader, EntityDefinitions definitions);
        delegate void SerializeEntityDelegate(XmlWriter writer, IModelEntity entity);
        /// <summary>
        /// Factory for the empty Project that each Deserialize call fills.
        /// </summary>
        private ProjectConstructorDelegate mProjectConstructor;
        /// <summary>
        /// Cleared at the start of every Deserialize.
        /// </summary>
        Dictionary<string, string> mResourcesNamesMap = new Dictionary<string, string>();
    }
}
