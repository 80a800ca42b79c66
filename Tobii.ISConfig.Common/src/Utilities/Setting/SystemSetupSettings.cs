/*
 * Keeps a most-recent-first list of known display setups, capped at ten. SetSetup moves or adds a
 * setup at the front and trims the tail, and GetSetup finds a setup by Identifier while logging
 * every stored identifier.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities.Setting
{
    [DataContract(Namespace = "")]
    public class SystemSetupSettings
    {

        public SystemSetupSettings()
        {
            SetDefaultValues(new StreamingContext());
        }

        #region Properties

        [DataMember(Order = 0)]
        public List<SystemSetup> SystemSetups { get; set; }

        #endregion

        #region Methods

        public SystemSetup GetSetup(string setupIdentifier)
        {
            SystemSetup currentSetup = null;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Retrieving current setup...");

            // try to retrieve setting
            foreach (SystemSetup savedSetup in SystemSetups)
            {
                sb.Append(savedSetup.Identifier);
                // The loop keeps going after a match, so with duplicate identifiers the last one
                // in the list wins; no match leaves null.
                if (savedSetup.Identifier == setupIdentifier)
                {
                    sb.Append(" *");
                    currentSetup = savedSetup;
                }
                sb.AppendLine();
            }

            if (currentSetup == null)
            {
                sb.AppendLine("No match found for:");
                sb.AppendLine(setupIdentifier);
            }

            // The whole listing goes out as one log entry, with the matched identifier marked by "
            // *".
            Log.Info(sb.ToString());
            return currentSetup;
        }

        public void SetSetup(SystemSetup setup)
        {
            bool found = false;

            //find if setting already saved
            for (int i = 0; i < SystemSetups.Count; i++)
            {
                // A stored setup with the same identifier is removed and the new object is put at
                // index 0, so the list stays ordered by last save.
                if (SystemSetups[i].Identifier == setup.Identifier)
                {
                    SystemSetups.RemoveAt(i);
                    SystemSetups.Insert(0, setup);
                    found = true;
                }
            }

            if (!found)
            {
                // New system configuration; just append it to the list
                SystemSetups.Insert(0, setup);
            }

            //do not store more than 10 setups
            while (SystemSetups.Count > 10)
            {
                // Drops entries from the end, which are the least recently saved; for example,
                // saving an eleventh new setup removes the one at index 10.
                SystemSetups.RemoveAt(SystemSetups.Count - 1);
            }
        }

        #endregion

        [OnDeserializing]
        private void SetDefaultValues(StreamingContext context)
        {
            SystemSetups = new List<SystemSetup>();
        }
    }
}
