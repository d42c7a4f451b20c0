/*
 * Lets remote callers drive the main form: each public method forwards one request to the single
 * form captured at construction and returns an int status. Remote calls arrive on threads other
 * than the form's UI thread. So most public methods test InvokeRequired and, when it is set, pass
 * a delegate to a private Synced_ counterpart (or to themselves) through Control.Invoke, which
 * runs it on the UI thread and returns its boxed result. The Synced_ methods usually return -1
 * when the form is not connected or is busy. Otherwise they run the form action and return 0 or
 * the form's own result.
 */
using System;
using RemoteTester;
using System.Collections.Generic;

namespace USBtoI2C
{
    /// <summary>
    /// Deriving from MarshalByRefObject means remote clients reach this one instance, living in the
    /// form's process, through a proxy instead of receiving a copy, so every call acts on the live
    /// form. The class keeps no state of its own besides the form reference. All connection, busy
    /// and data state is read and changed on the form.
    /// </summary>
    public class RemoteTester : MarshalByRefObject, IRemoteTester
    {
        /// <summary>
        /// The one form every command acts on. It is assigned once in the constructor and never
        /// reassigned, so every method here depends on it being non-null.
        /// </summary>
        private MainForm formMain;
        /// <summary>
        /// Each private delegate type matches the exact signature of one or more Synced_ methods,
        /// out parameters included, so that method can be wrapped and handed to Control.Invoke. A
        /// new remote command with a new parameter shape needs a matching delegate here, or the
        /// wrapper line will not compile.
        /// </summary>
        private delegate int DelegateNoParam();
        private delegate int DelegateOneStringParam(string str);
        private delegate int DelegateOneOutStringParam(out string strError);
        private delegate int DelegateOneIntParam(int value);
        private delegate int DelegateOneBoolParam(bool state);
        private delegate int DelegateTwoIntParams(int val1, int val2);
        private delegate int DelegateTwoIntBoolParam(int index, bool state);
        private delegate int DelegateTwoIntDoubleParam(int index, double value);
        private delegate int DelegateThreeIntStringOutStringParam(int index, string name, out string strError);
        private delegate int DelegateTwoIntObjectParam(int index, object value);
        private delegate int DelegateOneVoltageParam(enumVoltages source);
        private delegate int DelegateOneI2CspeedParam(enumI2Cspeed speed);
        private delegate int DelegateTwoIntEnumTypeParam(int index, enumType type);
        private delegate int DelegateOutStrArr(out string[] data);
        private delegate int DelegateOneByteParam(byte value);
        private delegate int DelegateTwoIntStringParam(int index, string name);
        private delegate int DelegateTwoIntEnumColorsParam(int index, enumColors Color);
        private delegate int DelegateOneEnumBitsParam(enumBits bits);
        private delegate int DelegateOneEnumFormatParam(enumFormat format);
        private delegate int DelegateOneEnumDelimiterParam(enumDelimiter delimiter);

        /// <summary>
        /// Reads the static Program.frmMain at the moment of construction. The form must already be
        /// created and stored there before the first remote activation builds this object. A later
        /// change to Program.frmMain is not seen by an existing instance.
        /// </summary>
        public RemoteTester()
        {
            this.formMain = Program.frmMain;
        }

        /// <summary>
        /// Asks the form whether an operation is running. This is only reached on the UI-thread
        /// path, after the InvokeRequired hop or when the caller was already on that thread, so the
        /// form's state is read on its own thread.
        /// </summary>
        private bool IsBusy()
        {
            return formMain.IsBusy();
        }

        /// <summary>
        /// Asks the form whether a port is connected. Like IsBusy, it is only called from code that
        /// runs on the UI thread.
        /// </summary>
        private bool IsConnected()
        {
            return formMain.IsConnected();
        }
        // Kommandos an MainForm
        public bool IsServerAlive()
        {
            // Returns a constant without touching the form or switching threads. A caller that
            // gets true back only learns that the remote call reached this object, not that a
            // device is connected or the form is idle.
            return true;
        }

        /// <summary>
        /// Unlike the other commands, this marshals by invoking itself. On the UI thread
        /// InvokeRequired is false, so the second pass skips the branch and runs the guard and the
        /// action, and the recursion stops after one hop.
        /// </summary>
        public int TogglePower()
        {
            if (formMain.InvokeRequired)
                return (int) formMain.Invoke(new DelegateNoParam(TogglePower));     // Synchronisieren
            // Short-circuit evaluation asks IsBusy only when connected. A missing connection or a
            // running operation both give -1 and leave the power state alone; otherwise the value
            // from actTogglePower is returned unchanged.
            if (!IsConnected() || IsBusy())
                return -1;
            else
                return (formMain.actTogglePower());
        }

        /// <summary>
        /// The synced part has no connection or busy guard, so a port can be chosen while
        /// disconnected. The reply is 0 once actSetActivePort returns, whatever the form does with
        /// the name.
        /// </summary>
        public int OpenPort(string port)
        {
            // InvokeRequired is true when the current thread did not create the form's handle,
            // which is the case for calls delivered by remoting. A call made on the UI thread goes
            // straight to the synced method without the hop.
            if (formMain.InvokeRequired) {
                DelegateOneStringParam d = new DelegateOneStringParam(Synced_OpenPort);
                // Control.Invoke takes the arguments as an object array whose order and types must
                // fit the delegate's parameters. Here the single string becomes element 0.
                object[] o = { port };
                // Invoke blocks until the UI thread has run Synced_OpenPort, then returns its int
                // boxed as object; the cast unboxes it.
                return (int) formMain.Invoke(d, o);             // Syncronisieren
            } else {
                return(Synced_OpenPort(port));
            }
        }
        private int Synced_OpenPort(string port)
        {
            formMain.actSetActivePort(port);
            return 0;
        }

        public int DisconnectPort()
        {
            // Closing the port is not guarded by connection or busy state, so it can be issued
            // while an operation runs. The result is 0 whenever actClosePort returns.
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_DisconnectPort);
                // Invoke waits for the UI thread to process the delegate. If the UI thread is
                // occupied with a long action, the remote caller stays blocked here until it is
                // free.
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_DisconnectPort());
            }
        }
        private int Synced_DisconnectPort()
        {
            formMain.actClosePort();
            return 0;
        }

        public int Reset()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Reset);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else { 
                return(Synced_Reset());
            }
        }
        private int Synced_Reset()
        {
            // Reset checks only the connection, not the busy state, so it is accepted while an
            // operation runs. A disconnected form gives -1 and actReset is not called.
            if (!IsConnected())
                return -1;
            formMain.actReset();
            return 0;
        }

        public int Stop()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Stop);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return(int)o;
            } else {
                return(Synced_Stop());
            }
        }
        private int Synced_Stop()
        {
            // Like Reset, Stop checks only the connection, so it is accepted while the form is
            // busy; only a missing connection yields -1.
            if (!IsConnected())
                return -1;
            formMain.actStop();
            return 0;
        }

        public int List()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_List);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return(int)o;
            } else {
                return(Synced_List());
            }
        }
        private int Synced_List()
        {
            // Both guard conditions apply. Unlike the action wrappers that discard the form's
            // result, this passes back the value actList returns, so the guard's -1 and the form's
            // own result share one return channel.
            if (!IsConnected() || IsBusy())
                return -1;
            return formMain.actList();
        }

        public int Repeat()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Repeat);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_Repeat());
            }
        }
        private int Synced_Repeat()
        {
            // Repeat, Send and ToFile follow the same rule. They return -1 when disconnected or
            // busy; otherwise they call the form action and report 0 once it returns. The 0
            // carries no result of the action itself.
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.actRepeat();
            return 0;
        }

        public int Send()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Send);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int) o);
            } else {
                return(Synced_Send());
            }
        }
        private int Synced_Send()
        {
            // A second remote Send issued while the form reports busy is refused with -1 instead
            // of being queued.
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.actSend();
            return 0;
        }

        public int ToFile()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_ToFile);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int) o);
            } else {
                return(Synced_ToFile());
            }
        }
        private int Synced_ToFile()
        {
            // Guarded like Send, so the to-file action cannot be started remotely while
            // disconnected or during an operation.
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.actToFile();
            return 0;
        }

        /// <summary>
        /// The public method and its synced helper have different names but carry the same file
        /// name to actFileName. The form receives the name only when connected and idle; otherwise
        /// -1 comes back and actFileName is not called.
        /// </summary>
        public int SetToFileName(string FileName)
        {
            if (formMain.InvokeRequired) {
                DelegateOneStringParam d = new DelegateOneStringParam(Synced_BustFileName);
                object[] o = { FileName };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_BustFileName(FileName));
            }
        }
        private int Synced_BustFileName(string FileName)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.actFileName(FileName);
            return 0;
        }

        public int SetVoltageSource(enumVoltages source)
        {
            if (formMain.InvokeRequired) {
                DelegateOneVoltageParam d = new DelegateOneVoltageParam(Synced_SetVoltageSource);
                // The enum value is boxed into the array and unboxed again by Invoke when it calls
                // the delegate.
                object[] o = { source };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetVoltageSource(source));
            }
        }
        private int Synced_SetVoltageSource(enumVoltages source)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The remote enum becomes the port library's enum through a plain numeric cast, so
            // members map by underlying integer value, not by name. For example, a remote value
            // with integer 2 arrives as the library member with integer 2. The two enums must keep
            // matching values for the intended source to be selected.
            formMain.actSetVoltageSource((PortLibrary.enum_Voltages)source);
            return 0;
        }

        public int SetI2CSpeed(enumI2Cspeed speed)
        {
            if (formMain.InvokeRequired) {
                DelegateOneI2CspeedParam d = new DelegateOneI2CspeedParam(Synced_SetI2CSpeed);
                object[] o = { speed};
                return (int) formMain.Invoke(d, o);                 // Synchronisieren
            } else {
                return(Synced_SetI2CSpeed(speed));
            }
        }
        private int Synced_SetI2CSpeed(enumI2Cspeed speed)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Same numeric cast as for the voltage source: each speed maps across by its integer
            // value.
            formMain.actSetI2CSpeed((PortLibrary.enum_I2CSpeed)speed);
            return 0;
        }

        /// <summary>
        /// Calls the form directly with no InvokeRequired check and no guard, so it runs on
        /// whichever thread delivered the remote call. The out array and the status both come
        /// straight from the form method.
        /// </summary>
        public int GetPortList(out string[] ports)
        {
            return(formMain.GetPortList(out ports));
        }

        /// <summary>
        /// Also skips the thread hop and the guard, so the power value can be read while
        /// disconnected. What the form writes to power in that state is up to the form.
        /// </summary>
        public int GetPower(out int power)
        {
            return(formMain.GetPower(out power));
        }

        public int LoadScriptFile(string FileName)
        {
            if (formMain.InvokeRequired) {
                DelegateOneStringParam d = new DelegateOneStringParam(Synced_LoadScriptFile);
                object[] o = { FileName };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_LoadScriptFile(FileName));
            }
        }
        private int Synced_LoadScriptFile(string FileName)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The form's load status is returned unchanged, so the caller sees -1 from the guard
            // or whatever code LoadScriptFile produces.
            return(formMain.LoadScriptFile(FileName));
        }

        public int SetCursorPos(int lNumber)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetCursorPos);
                object[] o = { lNumber };
                return (int) formMain.Invoke(d, o);                 // Synchronisieren
            } else {
                return(Synced_SetCursorPos(lNumber));
            }
        }
        /// <summary>
        /// The editor cursor and selection calls have no guard and run while disconnected or busy.
        /// Their status is the form's own return value.
        /// </summary>
        private int Synced_SetCursorPos(int lNumber)
        {
            return(formMain.SetCursorPos(lNumber));
        }

        public int SelectText(int startLinePos, int endLinePos)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntParams d = new DelegateTwoIntParams(Synced_SelectText);
                // Start and end are placed in the delegate's parameter order. Swapping them here
                // would silently swap them in the form call, because both are ints and Invoke
                // cannot tell them apart.
                object[] o = {startLinePos, endLinePos};
                return (int) formMain.Invoke(d, o);                 // Synchronisieren
            } else {
                return(Synced_SelectText(startLinePos, endLinePos));
            }
        }
        private int Synced_SelectText(int startLinePos, int endLinePos)
        {
            return(formMain.SelectText(startLinePos, endLinePos));
        }

        /// <summary>
        /// The public name and the synced name differ. The bool is boxed into the array and reaches
        /// Synced_SendAllStrings unchanged.
        /// </summary>
        public int SetSendAllStrings(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SendAllStrings);
                object[] o = { state };
                return (int) formMain.Invoke(d, o);                 // Synchronisieren
            } else {
                return(Synced_SendAllStrings(state));
            }
        }
        private int Synced_SendAllStrings(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.SetSendAllStrings(state);
            return 0;
        }

        public int SetRepeatCount(int count)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetRepeatCount);
                object[] o = { count };
                return (int) formMain.Invoke(d, o);                 // Synchronisieren
            } else {
                return(Synced_SetRepeatCount(count));
            }
        }
        /// <summary>
        /// For example, SetRepeatCount(5) from a remote thread boxes 5 into {5}, and Invoke runs
        /// Synced_SetRepeatCount(5) on the UI thread. If the form is disconnected, the result is -1
        /// and the form's SetRepeatCount is never called. Otherwise the form gets 5 and the caller
        /// receives 0.
        /// </summary>
        private int Synced_SetRepeatCount(int count)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.SetRepeatCount(count);
            return 0;
        }

        public int SetScanPeriod(int count)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetScanPeriod);
                object[] o = { count };
                return (int) formMain.Invoke(d, o);                 // Synchronisieren
            } else {
                return(Synced_SetScanPeriod(count));
            }
        }
        /// <summary>
        /// The parameter is named count but sets the form's scan period. The value is passed
        /// unchanged, and any range rule is left to the form.
        /// </summary>
        private int Synced_SetScanPeriod(int count)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.SetScanPeriod(count);
            return 0;
        }

        public int SetLinearChartScale()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetLinearChartScale);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetLinearChartScale());
            }
        }
        /// <summary>
        /// The chart scale, quality and clearing commands carry no guard, so they run whether or
        /// not a port is connected or an operation is running. Each reports 0 once its form method
        /// returns.
        /// </summary>
        private int Synced_SetLinearChartScale()
        {
            formMain.actSetLinearChartScale();
            return 0;
        }

        public int SetLogChartScale()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetLogChartScale);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetLogChartScale());
            }
        }
        private int Synced_SetLogChartScale()
        {
            formMain.actSetLogChartScale();
            return 0;
        }

        public int SetHighQuality()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetHighQuality);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetHighQuality());
            }
        }
        private int Synced_SetHighQuality()
        {
            // Normal and high quality are separate parameterless calls rather than one call with a
            // flag, so each needs its own delegate wrapper and remote method.
            formMain.actSetHighQuality();
            return 0;
        }

        public int SetNormalQuality()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetNormalQuality);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetNormalQuality());
            }
        }
        private int Synced_SetNormalQuality()
        {
            formMain.actSetNormalQuality();
            return 0;
        }

        public int ClearCollectedData()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_ClearCollectedData);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_ClearCollectedData());
            }
        }
        private int Synced_ClearCollectedData()
        {
            // The public name and the form action differ: clearing collected data calls
            // actClearWaveForm.
            formMain.actClearWaveForm();
            return 0;
        }

        public int ClearLog()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_ClearLog);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_ClearLog());
            }
        }
        private int Synced_ClearLog()
        {
            // Clearing the log, the editor and the to-file log each run unguarded. The three
            // differ only in which form method they call.
            formMain.ClearLog();
            return 0;
        }

        public int ClearEditor()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_ClearEditor);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_ClearEditor());
            }
        }
        private int Synced_ClearEditor()
        {
            formMain.ClearEditor();
            return 0;
        }

        public int ClearToFileLog()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_ClearToFileLog);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_ClearToFileLog());
            }
        }
        private int Synced_ClearToFileLog()
        {
            formMain.ClearToFileLog();
            return 0;
        }

        public int InsertCommand()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_InsertCommand);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_InsertCommand());
            }
        }
        private int Synced_InsertCommand()
        {
            // Guarded like Send, so inserting a command is refused with -1 when disconnected or
            // busy.
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.actInsertCommand();
            return 0;
        }

        public int Exit()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Exit);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_Exit());
            }
        }
        private int Synced_Exit()
        {
            // Runs actExit on the UI thread without a guard and then returns 0. Because Invoke
            // waits for this method to finish, whatever actExit does to the form happens before
            // the reply reaches the remote caller.
            formMain.actExit();
            return 0;
        }

        public int SetVariablesTab()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetVariablesTab);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetVariablesTab());
            }
        }
        private int Synced_SetVariablesTab()
        {
            // The tab switches are guarded, so a remote client cannot change the visible tab while
            // disconnected or during an operation, even though changing a tab touches no port.
            if(!IsConnected() || IsBusy())
                return -1;
            formMain.SetVariablesTab();
            return 0;
        }

        public int SetFlagsTab()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetFlagsTab);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetFlagsTab());
            }
        }
        private int Synced_SetFlagsTab()
        {
            if(!IsConnected() || IsBusy())
                return -1;
            formMain.SetFlagsTab();
            return 0;
        }

        public int LoadDataSettings()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_LoadDataSettings);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_LoadDataSettings());
            }
        }
        private int Synced_LoadDataSettings()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The form's load is run only when connected and idle. Any result it produces is not
            // passed on, and the caller receives 0.
            formMain.LoadDataSettings();
            return 0;
        }

        public int SetPrintPacketEvery(int value)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetPrintPacketEvery);
                object[] o = { value };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetPrintPacketEvery(value));
            }
        }
        private int Synced_SetPrintPacketEvery(int value)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The interval travels unchanged. A value the form cannot use is for the form to
            // handle, since nothing here checks it.
            formMain.SetPrintPacketEvery(value);
            return 0;
        }

        public int SetScroll(int value)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetScroll);
                object[] o = { value };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetScroll(value));
            }
        }
        private int Synced_SetScroll(int value)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.SetScroll(value);
            return 0;
        }

        public int SetAxisXType(int type)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetAxisXType);
                object[] o = {type};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetAxisXType(type));
            }
        }
        private int Synced_SetAxisXType(int type)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The axis type crosses as a plain int rather than an enum, so the caller has to use
            // the form's own numbering; no mapping happens here.
            formMain.SetAxisXType(type);
            return 0;
        }

        public int SetAutoRange(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SetAutoRange);
                object[] o = { state };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetAutoRange(state));
            }
        }
        private int Synced_SetAutoRange(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Auto range, minimum and maximum are separate remote calls. They reach the form one
            // at a time in the order the caller sends them, each under its own guard, so one of
            // them can be refused while the others succeed.
            formMain.SetAutoRange(state);
            return 0;
        }

        public int SetMinValue(int min)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetMinValue);
                object[] o = { min };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            }
            else
            {
                return(Synced_SetMinValue(min));
            }
        }
        private int Synced_SetMinValue(int min)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Min and max are forwarded independently, with no comparison between them here.
            formMain.SetMinValue(min);
            return 0;
        }

        public int SetMaxValue(int max)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetMaxValue);
                object[] o = { max };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetMaxValue(max));
            }
        }
        private int Synced_SetMaxValue(int max)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.SetMaxValue(max);
            return 0;
        }

        public int Accept()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Accept);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_Accept());
            }
        }
        private int Synced_Accept()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Guarded like the other configuration calls. The 0 only says that the form's Accept
            // ran.
            formMain.Accept();
            return 0;
        }

        public int SetVarActive(int index, bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntBoolParam d = new DelegateTwoIntBoolParam(Synced_SetVarActive);
                object[] o = {index, state};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetVarActive(index, state));
            }
        }
        private int Synced_SetVarActive(int index, bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The variable and flag setters take an index first, and it is not range-checked here.
            // Valid indexes are whatever the form accepts.
            formMain.SetVarActive(index, state);
            return 0;
        }

        /// <summary>
        /// Out parameters cannot be handed to Control.Invoke as such. The argument array carries
        /// one slot for strError, and that slot is read back after the call.
        /// </summary>
        public int SetVarName(int index, string Name, out string strError)
        {
            if (formMain.InvokeRequired) {
                DelegateThreeIntStringOutStringParam deleg = new DelegateThreeIntStringOutStringParam(Synced_SetVarName);
                // The third slot starts as null. When Invoke calls the delegate, the out value
                // written by Synced_SetVarName ends up in this array element.
                object[] o = {index, Name, null};
                object p =  formMain.Invoke(deleg, o);          // Synchronisieren
                // Reads the message back from slot 2. For example, SetVarName(2, "Temp", out e)
                // while disconnected leaves o as {2, "Temp", ""} after Invoke, so e is an empty
                // string and the result is -1.
                strError = (string) o[2];
                return((int) p);
            } else {
                return(Synced_SetVarName(index, Name, out strError));
            }
        }
        private int Synced_SetVarName(int index, string Name, out string strError)
        {
            // strError is set before the guard because C# requires every out parameter to be
            // assigned on every return path, including the early -1. A refused call therefore
            // reports an empty string, not null.
            strError = "";
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetVarName(index, Name, out strError));
        }

        public int SetVarType(int index, enumType type)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntEnumTypeParam d = new DelegateTwoIntEnumTypeParam(Synced_SetVarType);
                object[] o = {index, type};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetVarType(index, type));
            }
        }
        private int Synced_SetVarType(int index, enumType type)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The type enum is passed to the form unchanged, without the numeric cast used for
            // voltage and speed.
            formMain.SetVarType(index, type);
            return 0;
        }

        public int SetVarSign(int index, bool sign)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntBoolParam d = new DelegateTwoIntBoolParam(Synced_SetVarSign);
                object[] o = {index, sign};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetVarSign(index, sign));
            }
        }
        private int Synced_SetVarSign(int index, bool sign)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The sign flag follows the same index and bool pattern as SetVarActive. The reply is
            // 0 after the form call.
            formMain.SetVarSign(index, sign);
            return 0;
        }

        /// <summary>
        /// The scale arrives as text, and the form's status and message are passed back. When the
        /// guard refuses, strError stays empty and the form never sees the text.
        /// </summary>
        public int SetVarScale(int index, string scale, out string strError)
        {
            if (formMain.InvokeRequired) {
                DelegateThreeIntStringOutStringParam deleg = new DelegateThreeIntStringOutStringParam(Synced_SetVarScale);
                object[] o = {index, scale, null};
                object p =  formMain.Invoke(deleg, o);          // Synchronisieren
                strError = (string) o[2];
                return((int) p);
            } else {
                return(Synced_SetVarScale(index, scale, out strError));
            }
        }
        private int Synced_SetVarScale(int index, string scale, out string strError)
        {
            strError = "";
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetVarScale(index, scale, out strError));
        }

        /// <summary>
        /// Uses the same out-string route as SetVarScale. The caller should check the int first and
        /// read strError for the form's message.
        /// </summary>
        public int SetVarOffset(int index, string offset, out string strError)
        {
            if (formMain.InvokeRequired) {
                DelegateThreeIntStringOutStringParam deleg = new DelegateThreeIntStringOutStringParam(Synced_SetVarOffset);
                object[] o = {index, offset, null};
                object p =  formMain.Invoke(deleg, o);          // Synchronisieren
                strError = (string) o[2];
                return((int) p);
            } else {
                return(Synced_SetVarOffset(index, offset, out strError));
            }
        }
        private int Synced_SetVarOffset(int index, string offset, out string strError)
        {
            strError = "";
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetVarOffset(index, offset, out strError));
        }

        public int SetVarColor(int index, enumColors Color)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntEnumColorsParam d = new DelegateTwoIntEnumColorsParam(Synced_SetVarColor);
                object[] o = {index, Color};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetVarColor(index, Color));
            }
        }
        private int Synced_SetVarColor(int index, enumColors Color)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The colour is forwarded as the remote enum type without conversion.
            formMain.SetVarColor(index, Color);
            return 0;
        }

        public int SetFlagActive(int index, bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntBoolParam d = new DelegateTwoIntBoolParam(Synced_SetFlagActive);
                object[] o = {index, state};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetFlagActive(index, state));
            }
        }
        private int Synced_SetFlagActive(int index, bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Sets a flag's active state by index. As with SetVarActive, the guard decides between
            // -1 and 0.
            formMain.SetFlagActive(index, state);
            return 0;
        }

        /// <summary>
        /// Unlike SetFlagName, this has no error string, and the reply is 0 whenever the guard
        /// passes. The caller cannot learn from it whether the form accepted the name.
        /// </summary>
        public int SetFlagVarName(int index, string Name)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntStringParam d = new DelegateTwoIntStringParam(Synced_SetFlagVarName);
                object[] o = {index, Name};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetFlagVarName(index, Name));
            }
        }
        private int Synced_SetFlagVarName(int index, string Name)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            formMain.SetFlagVarName(index, Name);
            return 0;
        }

        public int SetFlagName(int index, string Name, out string strError)
        {
            if (formMain.InvokeRequired) {
                DelegateThreeIntStringOutStringParam deleg = new DelegateThreeIntStringOutStringParam(Synced_SetFlagName);
                object[] o = {index, Name, null};
                object p = formMain.Invoke(deleg, o);           // Synchronisieren
                // Slot 2 holds the form's message after the UI-thread call has completed, exactly
                // as in SetVarName.
                strError = (string) o[2];
                return((int) p);
            } else {
                return(Synced_SetFlagName(index, Name, out strError));
            }
        }
        private int Synced_SetFlagName(int index, string Name, out string strError)
        {
            strError = "";
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetFlagName(index, Name, out strError));
        }

        /// <summary>
        /// The string parameter is named Name but is forwarded to the form's SetFlagBitMask as the
        /// mask text. Parsing and any error message come from the form.
        /// </summary>
        public int SetFlagBitMask(int index, string Name, out string strError)
        {
            if (formMain.InvokeRequired) {
                DelegateThreeIntStringOutStringParam deleg = new DelegateThreeIntStringOutStringParam(Synced_SetFlagBitMask);
                object[] o = {index, Name, null};
                object p =  formMain.Invoke(deleg, o);          // Synchronisieren
                strError = (string) o[2];
                return((int) p);
            } else {
                return(Synced_SetFlagBitMask(index, Name, out strError));
            }
        }
        private int Synced_SetFlagBitMask(int index, string Name, out string strError)
        {
            strError = "";
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetFlagBitMask(index, Name, out strError));
        }

        public int SetFlagInversion(int index, bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateTwoIntBoolParam d = new DelegateTwoIntBoolParam(Synced_SetFlagInversion);
                object[] o = {index, state};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetFlagInversion(index, state));
            }
        }
        private int Synced_SetFlagInversion(int index, bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The inversion flag is passed by index like the other flag setters.
            formMain.SetFlagInversion(index, state);
            return 0;
        }

        public int InitBootLoader()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_InitBootLoader);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_InitBootLoader());
            }
        }
        private int Synced_InitBootLoader()
        {
            // The bootloader commands share the connection and busy guard. Once it passes, each
            // returns the form's own result unchanged instead of 0.
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.InitBootLoader());
        }

        public int ReleaseBL()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_ReleaseBL);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_ReleaseBL());
            }
        }
        private int Synced_ReleaseBL()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Releasing follows the same guard, so a release requested while the form reports busy
            // is refused with -1.
            return(formMain.ReleaseBL());
        }

        public int SetBLFileName(string Name)
        {
            if (formMain.InvokeRequired) {
                DelegateOneStringParam d = new DelegateOneStringParam(Synced_SetBLFileName);
                object[] o = { Name };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetBLFileName(Name));
            }
        }
        private int Synced_SetBLFileName(string Name)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The file name is handed to the form, and the form's status comes back to the caller.
            return(formMain.SetBLFileName(Name));
        }

        public int SetBLAutodetection(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SetBLAutodetection);
                object[] o = { state };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetBLAutodetection(state));
            }
        }
        private int Synced_SetBLAutodetection(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Autodetection is switched through a boxed bool and the form's result is returned.
            return(formMain.SetBLAutodetection(state));
        }

        public int SetBLAddress(byte address)
        {
            if (formMain.InvokeRequired) {
                DelegateOneByteParam d = new DelegateOneByteParam(Synced_SetBLAddress);
                // The byte is boxed as a byte and must stay one. Invoke matches it against the
                // delegate's byte parameter, so an int in this slot would not fit.
                object[] o = { address };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetBLAddress(address));
            }
        }
        private int Synced_SetBLAddress(byte address)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetBLAddress(address));
        }

        /// <summary>
        /// A one-element array carries the out string through Invoke; this is the same slot
        /// technique as the three-argument setters, without any inputs.
        /// </summary>
        public int SetBLDownload(out string strError)
        {
            if (formMain.InvokeRequired) {
                DelegateOneOutStringParam d = new DelegateOneOutStringParam(Synced_SetBLDownload);
                // new object[1] holds one null element, which is the slot the out parameter is
                // written to.
                object[] o = new object[1];
                int ret = (int) formMain.Invoke(d, o);          // Synchronisieren
                // Read after the UI thread has finished. On a refused call it holds the empty
                // string set in Synced_SetBLDownload; otherwise it holds whatever message the form
                // wrote.
                strError = (string) o[0];
                return(ret);
            } else {
                return(Synced_SetBLDownload(out strError));
            }
        }
        private int Synced_SetBLDownload(out string strError)
        {
            strError = "";
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetBLDownload(out strError));
        }

        /// <summary>
        /// Returns a string array through the same slot technique. On refusal, devices is null
        /// rather than an empty array, so callers must check for null before using it.
        /// </summary>
        public int GetBLDevices(out string[] devices)
        {
            if (formMain.InvokeRequired) {
                DelegateOutStrArr d = new DelegateOutStrArr(Synced_GetBLDevices);
                object[] o = new object[1];
                int ret = (int) formMain.Invoke(d, o);          // Synchronisieren
                // The cast accepts the null left on the -1 path, because a null object casts to
                // any array type.
                devices = (string[]) o[0];
                return(ret);
            } else {
                return(Synced_GetBLDevices(out devices));
            }
        }
        private int Synced_GetBLDevices(out string[] devices)
        {
            // Set to null first so the out parameter is assigned on the early -1 path.
            devices = null;
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.GetBLDevices(out devices));
        }

        public int AbortBL()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_AbortBL);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_AbortBL());
            }
        }
        private int Synced_AbortBL()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.AbortBL());
        }

        public int InitExportDialog()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_InitExportDialog);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_InitExportDialog());
            }
        }
        /// <summary>
        /// Opening the export dialog has no guard, while the export settings and actions below have
        /// one. After the dialog opens, those later calls still return -1 when disconnected or
        /// busy.
        /// </summary>
        private int Synced_InitExportDialog()
        {
            return(formMain.InitExportDialog());
        }

        public int SetBitmap()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetBitmap);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetBitmap());
            }
        }
        private int Synced_SetBitmap()
        {
            // SetBitmap, SetMetafile, SetData and SetPicture each forward a parameterless call to
            // the form method of the same name and return its result, all behind the guard.
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetBitmap());
        }

        public int SetMetafile()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetMetafile);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetMetafile());
            }
        }
        private int Synced_SetMetafile()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetMetafile());
        }

        public int SetData()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetData);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetData());
            }
        }
        private int Synced_SetData()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetData());
        }

        public int SetPicture()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SetPicture);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SetPicture());
            }
        }
        private int Synced_SetPicture()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetPicture());
        }

        public int SetColor(enumBits bits)
        {
            if (formMain.InvokeRequired) {
                DelegateOneEnumBitsParam d = new DelegateOneEnumBitsParam(Synced_SetColor);
                object[] o = { bits};
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetColor(bits));
            }
        }
        private int Synced_SetColor(enumBits bits)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The enumBits value is forwarded unchanged to the form's SetColor.
            return(formMain.SetColor(bits));
        }

        public int SetMonochrome(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SetMonochrome);
                object[] o = {state};
                return (int) formMain.Invoke(d, o);         // Synchronisieren
            } else {
                return(Synced_SetMonochrome(state));
            }
        }
        private int Synced_SetMonochrome(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The monochrome flag goes to the form as a boxed bool and the form's result is
            // returned.
            return(formMain.SetMonochrome(state));
        }

        public int SetWidth(int value)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetWidth);
                object[] o = { value };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetWidth(value));
            }
        }
        private int Synced_SetWidth(int value)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Width and height are separate calls and travel as plain ints with no check here.
            return(formMain.SetWidth(value));
        }

        public int SetHeigth(int value)
        {
            if (formMain.InvokeRequired) {
                DelegateOneIntParam d = new DelegateOneIntParam(Synced_SetHeigth);
                object[] o = { value };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetHeigth(value));
            }
        }
        private int Synced_SetHeigth(int value)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Mirrors SetWidth for the height value and the form's SetHeigth method.
            return(formMain.SetHeigth(value));
        }

        public int SetAspectRation(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SetAspectRation);
                object[] o = {state};
                return (int) formMain.Invoke(d, o);         // Synchronisieren
            } else {
                return(Synced_SetAspectRation(state));
            }
        }
        private int Synced_SetAspectRation(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The aspect-ratio flag is its own call. Whether it affects width and height set
            // earlier is up to the form.
            return(formMain.SetAspectRation(state));
        }

        public int SetEnhanced(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SetEnhanced);
                object[] o = {state};
                return (int) formMain.Invoke(d, o);         // Synchronisieren
            } else {
                return(Synced_SetEnhanced(state));
            }
        }
        private int Synced_SetEnhanced(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetEnhanced(state));
        }

        public int Copy()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Copy);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_Copy());
            }
        }
        private int Synced_Copy()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Copy, Save and SendMail are guarded and return the form's result, so a refused call
            // is -1 and anything else is the form's code.
            return(formMain.Copy());
        }

        public int Save()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_Save);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_Save());
            }
        }
        private int Synced_Save()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.Save());
        }

        public int SendMail()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_SendMail);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_SendMail());
            }
        }
        private int Synced_SendMail()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SendMail());
        }

        public int CloseExportDialog()
        {
            if (formMain.InvokeRequired) {
                DelegateNoParam d = new DelegateNoParam(Synced_CloseExportDialog);
                object o = formMain.Invoke(d);                  // Synchronisieren
                return((int)o);
            } else {
                return(Synced_CloseExportDialog());
            }
        }
        /// <summary>
        /// Closing the dialog is guarded. While disconnected or busy, the call returns -1 without
        /// calling CloseExportDialog, even though opening the dialog needed no connection.
        /// </summary>
        private int Synced_CloseExportDialog()
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.CloseExportDialog());
        }

        public int SetSeries(string name)
        {
            if (formMain.InvokeRequired) {
                DelegateOneStringParam d = new DelegateOneStringParam(Synced_SetSeries);
                object[] o = { name };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetSeries(name));
            }
        }
        private int Synced_SetSeries(string name)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The series name is passed as text and the form's status is returned.
            return(formMain.SetSeries(name));
        }

        public int SetFormat(enumFormat format)
        {
            if (formMain.InvokeRequired) {
                DelegateOneEnumFormatParam d = new DelegateOneEnumFormatParam(Synced_SetFormat);
                object[] o = { format };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetFormat(format));
            }
        }
        private int Synced_SetFormat(enumFormat format)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The format enum goes to the form unchanged.
            return(formMain.SetFormat(format));
        }

        public int SetPointIndex(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SetPointIndex);
                object[] o = { state };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetPointIndex(state));
            }
        }
        private int Synced_SetPointIndex(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Point index and header index are independent bool switches, each a separate guarded
            // call.
            return(formMain.SetPointIndex(state));
        }

        public int SetHeaderIndex(bool state)
        {
            if (formMain.InvokeRequired) {
                DelegateOneBoolParam d = new DelegateOneBoolParam(Synced_SetHeaderIndex);
                object[] o = { state };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetHeaderIndex(state));
            }
        }
        private int Synced_SetHeaderIndex(bool state)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            return(formMain.SetHeaderIndex(state));
        }

        public int SetDelimiter(enumDelimiter delimiter)
        {
            if (formMain.InvokeRequired) {
                DelegateOneEnumDelimiterParam d = new DelegateOneEnumDelimiterParam(Synced_SetDelimiter);
                object[] o = { delimiter };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetDelimiter(delimiter));
            }
        }
        private int Synced_SetDelimiter(enumDelimiter delimiter)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The delimiter enum is forwarded unchanged, while SetCustomDelimiter below carries
            // its own delimiter text.
            return(formMain.SetDelimiter(delimiter));
        }

        public int SetTextQuotes(string text)
        {
            if (formMain.InvokeRequired) {
                DelegateOneStringParam d = new DelegateOneStringParam(Synced_SetTextQuotes);
                object[] o = { text };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetTextQuotes(text));
            }
        }
        private int Synced_SetTextQuotes(string text)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // The quote text is handed over as given, with no check here.
            return(formMain.SetTextQuotes(text));
        }

        public int SetCustomDelimiter(string text)
        {
            if (formMain.InvokeRequired) {
                DelegateOneStringParam d = new DelegateOneStringParam(Synced_SetCustomDelimiter);
                object[] o = { text };
                return (int) formMain.Invoke(d, o);             // Synchronisieren
            } else {
                return(Synced_SetCustomDelimiter(text));
            }
        }
        private int Synced_SetCustomDelimiter(string text)
        {
            if (!IsConnected() || IsBusy())
                return -1;
            // Like the other export settings, the custom delimiter reaches the form only when
            // connected and idle.
            return(formMain.SetCustomDelimiter(text));
        }
    } // class RemoteTester
}       // namespace USBtoI2C
