/*
 * A single shared front over one AppConfigOperator. Every IConfigOperator call passes straight to
 * the wrapped instance, and its ConfigChange events are re-raised with this object as sender. The
 * private constructor plus the static readonly field mean Instance is the only way to reach it.
 */
using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Configuration
{
    public class AppOperatorFace : IConfigOperator
    {
        private AppOperatorFace()
        {
            // The field initializer that creates cofing runs before this body, so cofing already
            // exists here. Its constructor loads appSettings and raises its first ConfigChange
            // before this subscription, so that initial event is never forwarded.
            cofing.ConfigChange += new ConfigChangeHandler(Cofing_ConfigChange);
        }

        ~AppOperatorFace()
        {
            if (cofing != null)
                cofing.ConfigChange -= new ConfigChangeHandler(Cofing_ConfigChange);
        }
        private static readonly AppOperatorFace instance = new AppOperatorFace();
        private ConfigChangeHandler configChange;
        private IConfigOperator cofing = new AppConfigOperator();
        public event ConfigChangeHandler ConfigChange
        {
            add
            {
                ConfigChangeHandler oldHandler;
                ConfigChangeHandler newHandler;

                do
                {
                    oldHandler = configChange;
                    newHandler = (ConfigChangeHandler)Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref configChange, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                ConfigChangeHandler oldHandler;
                ConfigChangeHandler newHandler;

                do
                {
                    oldHandler = configChange;
                    newHandler = (ConfigChangeHandler)Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref configChange, newHandler, oldHandler) != oldHandler);
            }
        }

        public static AppOperatorFace Instance
        {
            get
            {
                return instance;
            }
        }
        #region IConfigOperator 成员

        public void UpdateConfig()
        {
            cofing.UpdateConfig();
        }

        public string GetValue(string paramKey)
        {
            return cofing.GetValue(paramKey);
        }

        public void ModifyItem(string paramKey, string paramValue)
        {
            cofing.ModifyItem(paramKey, paramValue);
        }

        public void Save()
        {
            cofing.Save();
        }

        #endregion

        public void OpenAppFile()
        {
            // Opens the config file in Notepad. Edits saved there are not seen by this object,
            // since the wrapped operator refuses to reload once it holds entries.
            System.Diagnostics.Process.Start("notepad.exe", AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
        }
        private void Cofing_ConfigChange(object sender, EventArgs e)
        {
            // Replaces the original sender with this facade while forwarding the change.
            if (configChange != null)
                configChange(this, new EventArgs());
        }
    }
}
