/*
 * Binds WinForms buttons, menu items and tool strip items to values of TViewCommandsEnum, so a
 * view can drive them by command rather than by control. AddCommand must come first for a command:
 * it stores a wrapper that turns any bound control event into a call of one handler carrying that
 * command. AssociateControlWithCommand then subscribes the wrapper to the event that fits each
 * control's type and records the control. SetupCommandState and SetupCommandText use those records
 * to change visibility, enabled state, checked state or text of all of a command's controls at
 * once, and Dispose uses them to unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Services
{

    /// <summary>
    /// TViewCommandsEnum has no constraint and serves only as a dictionary key, so its values must
    /// work as keys under default equality.
    /// </summary>
    internal class ViewCommandsManager<TViewCommandsEnum> : IDisposable
    {
        /// <summary>
        /// The sender is the control whose event fired, or the sender passed to ExecuteCommand.
        /// </summary>
        public delegate void CommandEventHandler(object sender, CommandEventHandlerEventArgs<TViewCommandsEnum> evArgs);

        /// <summary>
        /// The dictionaries always share the same keys. AddCommand fills them and Dispose clears
        /// them, so a key in one means a key in the others.
        /// </summary>
        Dictionary<TViewCommandsEnum, EventHandler> mCommandHandlers;
        /// <summary>
        /// Controls bound to each command, in association order; SetupCommandState,
        /// SetupCommandText and Dispose walk this list.
        /// </summary>
        Dictionary<TViewCommandsEnum, List<object>> mCommandControls;
        /// <summary>
        /// Enter-key handlers, attached only to editable ToolStripComboBox items.
        /// </summary>
        Dictionary<TViewCommandsEnum, KeyPressEventHandler> mCommandKeyPressHandlers;

        public ViewCommandsManager()
        {
            mCommandControls = new Dictionary<TViewCommandsEnum, List<object>>();
            mCommandHandlers = new Dictionary<TViewCommandsEnum, EventHandler>();
            mCommandKeyPressHandlers = new Dictionary<TViewCommandsEnum, KeyPressEventHandler>();
        }

        /// <summary>
        /// A second AddCommand for the same command throws before any dictionary changes, so the
        /// three dictionaries stay in step.
        /// </summary>
        public void AddCommand(TViewCommandsEnum command, CommandEventHandler handler)
        {
            if (mCommandHandlers.ContainsKey(command))
                throw new InvalidOperationException("Reassigning the command handlers is not supported");

            // One wrapper and one Enter key handler are made per command and stored, so each -=
            // later removes the same delegate instance that += added.
            EventHandler ev = (object sender, EventArgs args) =>
            {
                // The closure captures command, so every control bound to it reports the same
                // command; e.g. after AddCommand(X, h), a click on a bound Button calls h(button,
                // args) with args.Command == X. The incoming EventArgs are dropped.
                handler.Invoke(sender, new CommandEventHandlerEventArgs<TViewCommandsEnum>(command));
            };
            KeyPressEventHandler kph = new KeyPressEventHandler((object sender, KeyPressEventArgs evArgs) =>
            {
                // '\r' is the character Enter produces, so typing in an editable combo box fires
                // the command only on Enter, not on each key.
                if (evArgs.KeyChar == '\r')
                {
                    ev.Invoke(sender, evArgs);
                }
            });

            // The ContainsKey check above means none of these Adds can throw for a duplicate key.
            mCommandHandlers.Add(command, ev);
            mCommandControls.Add(command, new List<Object>());
            mCommandKeyPressHandlers.Add(command, kph);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException if AddCommand was not called for the command, and
        /// NotImplementedException for a control type not listed below, in which case nothing is
        /// recorded. Binding the same control twice subscribes the wrapper twice, so one event then
        /// calls the handler twice and the list holds the control twice.
        /// </summary>
        public void AssociateControlWithCommand(TViewCommandsEnum command, object ctrl)
        {
            if (!mCommandHandlers.ContainsKey(command))
                throw new ArgumentOutOfRangeException("command");

            if (ctrl is ToolStripButton)
            {
                ((ToolStripButton)ctrl).Click += mCommandHandlers[command];
            }
            else if (ctrl is ToolStripComboBox)
            {
                ((ToolStripComboBox)ctrl).SelectedIndexChanged += mCommandHandlers[command];
                // A DropDownList combo box changes only by selection, so SelectedIndexChanged
                // suffices; an editable one also fires the command on Enter and after validation
                // when focus leaves, so typed text is picked up.
                if (((ToolStripComboBox)ctrl).DropDownStyle != ComboBoxStyle.DropDownList)
                {
                    ((ToolStripComboBox)ctrl).KeyPress += mCommandKeyPressHandlers[command];
                    ((ToolStripComboBox)ctrl).Validated += mCommandHandlers[command];
                }
            }
            else if (ctrl is ToolStripTextBox)
            {
                ((ToolStripTextBox)ctrl).TextChanged += mCommandHandlers[command];
            }
            else if (ctrl is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)ctrl).Click += mCommandHandlers[command];
            }
            else if (ctrl is MenuItem)
            {
                ((MenuItem)ctrl).Click += mCommandHandlers[command];
            }
            else if (ctrl is Button)
            {
                ((Button)ctrl).Click += mCommandHandlers[command];
            }
            else
                throw new NotImplementedException(String.Format("Control of type {0} is not supported yet. Please, implement the eventhandler binding.", ctrl.GetType().Name));

            // Recorded only after a successful subscription, so Dispose and the setup methods see
            // only bound controls.
            mCommandControls[command].Add(ctrl);
        }

        /// <summary>
        /// Mirrors AssociateControlWithCommand with -= on the same stored delegates; removing a
        /// delegate that is not subscribed leaves the event unchanged, and List.Remove then finds
        /// nothing, so unbinding an unbound control of a supported type changes nothing.
        /// </summary>
        public void DeassociateControlWithCommand(TViewCommandsEnum command, object ctrl)
        {
            if (!mCommandHandlers.ContainsKey(command))
                throw new ArgumentOutOfRangeException("command");

            if (ctrl is ToolStripButton)
            {
                ((ToolStripButton)ctrl).Click -= mCommandHandlers[command];
            }
            else if (ctrl is ToolStripComboBox)
            {
                ((ToolStripComboBox)ctrl).SelectedIndexChanged -= mCommandHandlers[command];
                // The style is read again here, so KeyPress and Validated are removed under the
                // same condition they were added under.
                if (((ToolStripComboBox)ctrl).DropDownStyle != ComboBoxStyle.DropDownList)
                {
                    ((ToolStripComboBox)ctrl).KeyPress -= mCommandKeyPressHandlers[command];
                    ((ToolStripComboBox)ctrl).Validated -= mCommandHandlers[command];
                }
            }
            else if (ctrl is ToolStripTextBox)
            {
                ((ToolStripTextBox)ctrl).TextChanged -= mCommandHandlers[command];
            }
            else if (ctrl is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)ctrl).Click -= mCommandHandlers[command];
            }
            else if (ctrl is MenuItem)
            {
                ((MenuItem)ctrl).Click -= mCommandHandlers[command];
            }
            else if (ctrl is Button)
            {
                ((Button)ctrl).Click -= mCommandHandlers[command];
            }
            else
                throw new NotImplementedException(String.Format("Control of type {0} is not supported yet. Please, implement the eventhandler binding.", ctrl.GetType().Name));

            // List.Remove drops only the first occurrence, matching one earlier association.
            mCommandControls[command].Remove(ctrl);
        }

        /// <summary>
        /// Runs the command's handler directly, as if a bound control had fired, with the given
        /// sender; a command never passed to AddCommand makes the lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public void ExecuteCommand(object sender, TViewCommandsEnum command)
        {
            mCommandHandlers[command].Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// With no bound controls nothing happens, even for an unsupported state; an unknown
        /// command throws KeyNotFoundException.
        /// </summary>
        public void SetupCommandState(TViewCommandsEnum command, ViewCommandStates state)
        {
            foreach (object ctrl in mCommandControls[command])
            {
                switch (state)
                {
                    case ViewCommandStates.None:
                        // None only hides, leaving Enabled and Checked as they were.
                        SetupVisible(ctrl, false);
                        break;
                    case ViewCommandStates.Disabled:
                        SetupVisible(ctrl, true);
                        SetupEnabled(ctrl, false);
                        // Only a ToolStripButton has a checked look; Disabled and Enabled clear it
                        // so a button left Pushed pops back out.
                        if (ctrl is ToolStripButton)
                            ((ToolStripButton)ctrl).Checked = false;
                        break;
                    case ViewCommandStates.Enabled:
                        SetupVisible(ctrl, true);
                        SetupEnabled(ctrl, true);
                        if (ctrl is ToolStripButton)
                            ((ToolStripButton)ctrl).Checked = false;
                        break;
                    case ViewCommandStates.Pushed:
                        SetupVisible(ctrl, true);
                        SetupEnabled(ctrl, true);
                        if (ctrl is ToolStripButton)
                            ((ToolStripButton)ctrl).Checked = true;
                        break;
                    default:
                        // Thrown at the first control, so no control changes for an unsupported
                        // state.
                        throw new ArgumentOutOfRangeException("state", String.Format("View command state '{0}' is not supported", state));
                }
            }
        }

        /// <summary>
        /// Sets the same text on every control of the command, under SetupText's type rules.
        /// </summary>
        public void SetupCommandText(TViewCommandsEnum command, String sText)
        {
            foreach (object ctrl in mCommandControls[command])
            {
                SetupText(ctrl, sText);
            }
        }

        /// <summary>
        /// Unsubscribes every recorded control, then empties all three dictionaries, so a second
        /// call finds nothing to walk and returns without effect.
        /// </summary>
        public void Dispose()
        {
            if (mCommandControls == null) //an object disposed twice?
                return;

            foreach (TViewCommandsEnum cmd in mCommandControls.Keys)
            {
                foreach (object ctrl in mCommandControls[cmd])
                {
                    // Combo boxes have KeyPress and Validated removed without checking
                    // DropDownStyle; -= of a delegate that is not subscribed leaves the event
                    // unchanged, so this has no effect on DropDownList items.
                    if (ctrl is ToolStripButton)
                    {
                        ((ToolStripButton)ctrl).Click -= mCommandHandlers[cmd];
                    }
                    else if (ctrl is ToolStripComboBox)
                    {
                        ((ToolStripComboBox)ctrl).SelectedIndexChanged -= mCommandHandlers[cmd];
                        ((ToolStripComboBox)ctrl).KeyPress -= mCommandKeyPressHandlers[cmd];
                        ((ToolStripComboBox)ctrl).Validated -= mCommandHandlers[cmd];
                    }
                    else if (ctrl is ToolStripTextBox)
                    {
                        ((ToolStripTextBox)ctrl).TextChanged -= mCommandHandlers[cmd];
                    }
                    else if (ctrl is ToolStripMenuItem)
                    {
                        ((ToolStripMenuItem)ctrl).Click -= mCommandHandlers[cmd];
                    }
                    else if (ctrl is MenuItem)
                    {
                        ((MenuItem)ctrl).Click -= mCommandHandlers[cmd];
                    }
                    else if (ctrl is Button)
                    {
                        ((Button)ctrl).Click -= mCommandHandlers[cmd];
                    }
                    else
                        throw new NotImplementedException(String.Format("Control of type {0} is not supported yet. Please, implement the eventhandler binding.", ctrl.GetType().Name));
                }
            }
            // Cleared only after the loop, since changing a dictionary while enumerating its Keys
            // would throw.
            mCommandControls.Clear();
            mCommandHandlers.Clear();
            mCommandKeyPressHandlers.Clear();
        }

        /// <summary>
        /// Control and ToolStripItem cover WinForms controls and tool strip items; a MenuItem, the
        /// other type AssociateControlWithCommand accepts, is handled on its own.
        /// </summary>
        void SetupEnabled(object ctrl, bool enabled)
        {
            // Button is a Control, while tool strip items and MenuItem are not, so each supported
            // type matches exactly one branch.
            if (ctrl is Control)
                ((Control)ctrl).Enabled = enabled;
            else if (ctrl is ToolStripItem)
                ((ToolStripItem)ctrl).Enabled = enabled;
            else if (ctrl is MenuItem)
                ((MenuItem)ctrl).Enabled = enabled;
            else
                throw new NotSupportedException(String.Format("The type of control '{0}' is not supported. Please, implement it.", ctrl.GetType().Name));
        }

        /// <summary>
        /// SetupCommandState calls this before SetupEnabled, and for None it is the only call.
        /// </summary>
        void SetupVisible(object ctrl, bool visible)
        {
            if (ctrl is Control)
                ((Control)ctrl).Visible = visible;
            else if (ctrl is ToolStripItem)
                ((ToolStripItem)ctrl).Visible = visible;
            else if (ctrl is MenuItem)
                ((MenuItem)ctrl).Visible = visible;
            else
                throw new NotSupportedException(String.Format("The type of control '{0}' is not supported. Please, implement it.", ctrl.GetType().Name));
        }

        /// <summary>
        /// Same type rules as SetupEnabled.
        /// </summary>
        void SetupText(object ctrl, String sText)
        {
            if (ctrl is Control)
                ((Control)ctrl).Text = sText;
            else if (ctrl is ToolStripItem)
                ((ToolStripItem)ctrl).Text = sText;
            else if (ctrl is MenuItem)
                ((MenuItem)ctrl).Text = sText;
            else
                throw new NotSupportedException(String.Format("The type of control '{0}' is not supported. Please, implement it.", ctrl.GetType().Name));
        }

    }

    /// <summary>
    /// An event args object for the command event
    /// </summary>
    /// <typeparam name="TViewCommandsEnum"></typeparam>
    public class CommandEventHandlerEventArgs<TViewCommandsEnum> : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through Command.
        /// </summary>
        TViewCommandsEnum mCommand;

        public CommandEventHandlerEventArgs(TViewCommandsEnum command)
        {
            mCommand = command;
        }

        public TViewCommandsEnum Command
        {
            get { return mCommand; }
        }
    }
}
