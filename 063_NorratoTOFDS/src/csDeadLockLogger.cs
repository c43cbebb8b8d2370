/*
 * Records one timed entry into a function for lock tracing. The constructor stamps the local time,
 * the thread id, the function name, a caller-supplied id and a filtered call stack stored as
 * StackItem lines. Exit stamps the end time and marks the entry complete.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Permissions;
using System.Security;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
    public class DeadLockLogger
    {
        public System.ValueType EnterTime;
        /// <summary>
        /// Holds a boxed DateTime and stays null until Exit is called.
        /// </summary>
        public System.ValueType ExitTime;
        public string FunctionName;
        public string ThreadId;
        public string Stack;
        public Guid UniqueID;
        public bool Complete;


        public DeadLockLogger(string _functionName, Guid _uniqueID)
        {
            this.Complete = false;
            DateTime tmpTime = DateTime.Now;
            this.EnterTime = tmpTime;
            this.FunctionName = _functionName;
            int iTmp = AppDomain.GetCurrentThreadId();
            this.ThreadId = iTmp.ToString();
            this.UniqueID = _uniqueID;

            // The trace is split on either line-break character with empty entries removed, which
            // gives one item per frame.
            string[] sVar = System.Environment.StackTrace.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);

            this.Stack = string.Empty;
            for (int i = 0; i < sVar.Length; i++)
            {
                string sItem = sVar[i];
                bool bAdd = true;
                // Lowercasing each frame makes the match case-insensitive, so frames from the
                // stack-trace property, this constructor and Preferences.DeadLockEnter are left
                // out.
                bAdd = bAdd ? !sItem.ToLower().Contains("environment.getstacktrace(") : bAdd;
                bAdd = bAdd ? !sItem.ToLower().Contains("environment.get_stacktrace(") : bAdd;
                bAdd = bAdd ? !sItem.ToLower().Contains("deadlocklogger..ctor(") : bAdd;
                bAdd = bAdd ? !sItem.ToLower().Contains("preferences.deadlockenter(") : bAdd;

                if (bAdd)
                {
                    // Removes the first three characters of each trimmed frame before wrapping it
                    // in a StackItem line.
                    this.Stack += "\t\t\t\t<StackItem>" + sItem.Trim().Substring(3) + "</StackItem>\r\n";
                }
            }
            // Drop the last \r\n - if one is put there
            if (this.Stack.EndsWith("\r\n"))
                this.Stack = this.Stack.Substring(0, this.Stack.Length - 2);

        }

        public void Exit()
        {
            DateTime temp = DateTime.Now;
            this.ExitTime = temp;
            Complete = true;
        }
    }

    public partial class DeadLockOrder : IComparer<DeadLockLogger>
    {
    }
}
