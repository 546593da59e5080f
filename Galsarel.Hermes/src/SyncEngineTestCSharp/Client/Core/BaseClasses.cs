/*
 * Visitors that fill read-write fields from name-keyed dictionaries. Each visit asks the field for
 * its writable form and, when the field's display name is a key, writes the mapped value.
 * Subclasses populate Values (and boolValues in MappedVisitorBase) before the fields are visited.
 * MappedVisitorBase takes booleans from a separate typed dictionary, while MappedAuthVisitorBase
 * parses them from the same string dictionary. Errors in boolean, string and version visits are
 * logged at Info level and swallowed, but integer visits let parse errors reach the caller.
 */
using ZenvoLin;
using System;
using System.Collections.Generic;
using Galsarel.Diagnostics.Client;
using Microsoft.Win32;
using System.Diagnostics;

namespace SyncEngineTestCSharp.Client.Core
{
    internal class MappedVisitorBase : IFieldVisitor
    {
        /// <summary>
        /// String values keyed by field display name, used for string and integer fields; names are
        /// matched exactly and case-sensitively.
        /// </summary>
        protected Dictionary<string, string> Values;
        /// <summary>
        /// Boolean values keyed by display name; a bool field whose name is only in Values is not
        /// set.
        /// </summary>
        protected Dictionary<string, bool> boolValues;
        public MappedVisitorBase()
            : base()
        {
            this.Values = new Dictionary<string, string>();
            this.boolValues = new Dictionary<string, bool>();
        }
        /// <summary>
        /// If getRWField returns null the field is skipped; any exception from the lookup or from
        /// setValue is logged and the visit ends normally.
        /// </summary>
        public override void visitBoolField(IBoolField field)
        {
            try
            {
                IBoolRWField rwfield = field.getRWField();
                if (rwfield != null && this.boolValues.ContainsKey(rwfield.getDisplayName().std_str()))
                {
                    rwfield.setValue(this.boolValues[rwfield.getDisplayName().std_str()]);
                }
            }
            catch (Exception e)
            {
                LoggingManager.Instance.Info("MappedVisitorBase::visitBoolField", "Message:" + e.Message + "\n", "Source:" + e.Source + "\n", "StackTrace:" + e.StackTrace + "\n");
                return;
            }
            return;            
        }

        /// <summary>
        /// This visit has no try/catch, so a value such as "12a" or "3000000000" makes int.Parse
        /// throw FormatException or OverflowException out of the visit.
        /// </summary>
        public override void visitIntField(IIntField field)
        {
            IIntRWField rwfield = field.getRWField();
            if (rwfield != null && this.Values.ContainsKey(rwfield.getDisplayName().std_str()))
            {
                rwfield.setValue(int.Parse(this.Values[rwfield.getDisplayName().std_str()]));
            }
       }

        public override void visitStringField(IStringField field)
        {
            try
            {
                IStringRWField rwfield = field.getRWField();
                if (rwfield != null && this.Values.ContainsKey(rwfield.getDisplayName().std_str()))
                {
                    // The stored string is wrapped in a new SyncString for each write.
                    rwfield.setValue(new SyncString(this.Values[rwfield.getDisplayName().std_str()]));
                }
            }
            catch (Exception e)
            {
                LoggingManager.Instance.Info("MappedVisitorBase::visitStringField", "Message:" + e.Message + "\n", "Source:" + e.Source + "\n", "StackTrace:" + e.StackTrace + "\n");
                return;
            }
            return;            
        }

        public override void visitVersionField(IVersionField field)
        {
            try
            {
                IVersionRWField rwfield = field.getRWField();
                if (rwfield != null && this.Values.ContainsKey(rwfield.getDisplayName().std_str()))
                {
                    //empty
                }
            }
            catch (Exception e)
            {
                LoggingManager.Instance.Info("MappedVisitorBase::visitVersionField", "Message:" + e.Message + "\n", "Source:" + e.Source + "\n", "StackTrace:" + e.StackTrace + "\n");
                return;
            }
            return;
        }
    }

    public class MappedAuthVisitorBase : IAuthFieldVisitor
    {

        /// <summary>
        /// Only this class can replace the dictionary; subclasses add entries to it.
        /// </summary>
        protected Dictionary<string, string> Values { get; private set; }
        public MappedAuthVisitorBase()
            : base()
        {
            this.Values = new Dictionary<string, string>();
        }
        public override void visitBoolField(IBoolField field)
        {
            try
            {
                IBoolRWField rwfield = field.getRWField();
                if (rwfield != null && this.Values.ContainsKey(rwfield.getDisplayName().std_str()))
                {
                    // bool.Parse accepts "true" or "false" in any letter case, with surrounding
                    // whitespace. Other text such as "1" throws, so the error is logged and the
                    // field is left unchanged.
                    rwfield.setValue(bool.Parse(this.Values[rwfield.getDisplayName().std_str()]));
                }
            }
            catch (Exception e)
            {
                LoggingManager.Instance.Info("MappedAuthVisitorBase::visitBoolField", "Message:" + e.Message + "\n", "Source:" + e.Source + "\n", "StackTrace:" + e.StackTrace + "\n");
                return;
            }
            return; 
        }

        /// <summary>
        /// As in MappedVisitorBase, parse failures propagate here instead of being logged.
        /// </summary>
        public override void visitIntField(IIntField field)
        {
            IIntRWField rwfield = field.getRWField();
            if (rwfield != null && this.Values.ContainsKey(rwfield.getDisplayName().std_str()))
            {
                rwfield.setValue(int.Parse(this.Values[rwfield.getDisplayName().std_str()]));
            }
        }

        public override void visitStringField(IStringField field)
        {
            try
            {
                IStringRWField rwfield = field.getRWField();
                if (rwfield != null && this.Values.ContainsKey(rwfield.getDisplayName().std_str()))
                {
                    rwfield.setValue(new SyncString(this.Values[rwfield.getDisplayName().std_str()]));
                }
            }
            catch (Exception e)
            {
                LoggingManager.Instance.Info("MappedAuthVisitorBase::visitStringField", "Message:" + e.Message + "\n", "Source:" + e.Source + "\n", "StackTrace:" + e.StackTrace + "\n");
                return;
            }
            return;
        }

        public override void visitVersionField(IVersionField field)
        {
            try
            {
                IVersionRWField rwfield = field.getRWField();
                if (rwfield != null && this.Values.ContainsKey(rwfield.getDisplayName().std_str()))
                {
                    //empty
                }
            }
            catch (Exception e)
            {
                LoggingManager.Instance.Info("MappedAuthVisitorBase::visitVersionField", "Message:" + e.Message + "\n", "Source:" + e.Source + "\n", "StackTrace:" + e.StackTrace + "\n");
                return;
            }
            return;
        }
    }
}
