/*
 * Base view model whose properties persist themselves in the G.Sk settings store, keyed by the
 * name of the calling property. A setter passes its new value to InvokeSkPropertyChanged and a
 * getter asks GetSkValue with a default, and both find the key by reading the call stack. They
 * therefore work only when called directly from a property accessor.
 */
using AbSettings;
using System;
using System.Diagnostics;
using System.Reflection;

namespace Codify.Utils
{
    public class ViewModelSettingsKeeperBase : ViewModelBase
    {
        /// <summary>
        /// Stores the value only when the property is a string, logs the property's current value,
        /// then raises the change notification even when the types do not match; any exception,
        /// such as an unknown property name, goes to G.ReportBug and is not rethrown.
        /// </summary>
        public void InvokeSkPropertyChanged(String value)
        {
            try
            {
                String propName = GetPropertyName();
                PropertyInfo property = GetType().GetProperty(propName);
                if (property.PropertyType == typeof(string))
                {
                    G.Sk.SetEntry(propName, value);
                }
                G.log((string)property.GetValue(this, null));
                InvokePropertyChanged(propName);
            }
            catch (Exception ex)
            {
                G.ReportBug(ex);
            }
        }

        /// <summary>
        /// Bool counterpart of the string overload, without logging.
        /// </summary>
        public void InvokeSkPropertyChanged(Boolean value)
        {
            try
            {
                String propName = GetPropertyName();
                PropertyInfo property = GetType().GetProperty(propName);
                if (property.PropertyType == typeof(bool))
                {
                    G.Sk.SetEntry(propName, value);
                }
                InvokePropertyChanged(propName);
            }
            catch (Exception ex)
            {
                G.ReportBug(ex);
            }
        }

        /// <summary>
        /// Int counterpart of the string overload, without logging.
        /// </summary>
        public void InvokeSkPropertyChanged(Int32 value)
        {
            try
            {
                String propName = GetPropertyName();
                PropertyInfo property = GetType().GetProperty(propName);
                if (property.PropertyType == typeof(int))
                {
                    G.Sk.SetEntry(propName, value);
                }
                InvokePropertyChanged(propName);
            }
            catch (Exception ex)
            {
                G.ReportBug(ex);
            }
        }

        public String GetPropertyName()
        {
            // Frame 2 is the caller of the method that called this one; its first four characters
            // are dropped, so "set_Theme" becomes "Theme".
            return new StackFrame(2).GetMethod().Name.Remove(0, 4);
        }

        /// <summary>
        /// With no typed default, the store's lookup gets String.Empty as its default.
        /// </summary>
        public object GetSkValue()
        {
            return G.Sk.GetValue(GetPropertyName(), String.Empty);
        }

        public String GetSkValue(String defaultValue)
        {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }

        public Boolean GetSkValue(Boolean defaultValue)
        {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }

        public Int32 GetSkValue(Int32 defaultValue)
        {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }

        
    }
}
