/*
 * Saves seven object-type filter flags to a file and loads them back, using
 * DataSerializer<ObjectsFilter>. Save turns each boolean in ObjectFilterValues into an entry
 * holding a type name and a 1 or 0. Load reads that list back and sets each flag from the entry
 * whose name matches. Both methods work on the shared ObjectFilterValues instance, reading from it
 * or writing into it.
 */
using SelsaRen.Decrypt.Helpers;
using System;

namespace SelsaRen.Decrypt
{
    internal class ObjectFilterSettings
    {
        /// <summary>
        /// Starting with a new values object gives Load an instance to write into and Save one to
        /// read from right after construction.
        /// </summary>
        public ObjectFilterSettings()
        {
            ObjectFilterValues = new ObjectFilterValues();
        }

        public ObjectFilterValues ObjectFilterValues { get; set; }

        public void Load(string filePath)
        {
            var serializer = new DataSerializer<ObjectsFilter>();
            var objectsFilter = serializer.Load(filePath);

            // Names are compared ignoring case, so a stored Type that differs only in letter case
            // still matches. Only a Checked of exactly 1 gives true, so 0, 2 or -1 all read as
            // false.
            ObjectFilterValues.Encrypted =
                objectsFilter.Find(f => string.Equals(f.Type, ObjectFilterNames.EncryptedString, StringComparison.OrdinalIgnoreCase)).Checked == 1;
            ObjectFilterValues.NotEncrypted = objectsFilter
                .Find(f => string.Equals(f.Type, ObjectFilterNames.NotEncryptedString, StringComparison.OrdinalIgnoreCase)).Checked == 1;
            ObjectFilterValues.DdlTriggers =
                objectsFilter.Find(f => string.Equals(f.Type, ObjectFilterNames.DdlTriggersString, StringComparison.OrdinalIgnoreCase)).Checked == 1;
            ObjectFilterValues.DmlTriggers =
                objectsFilter.Find(f => string.Equals(f.Type, ObjectFilterNames.DmlTriggersString, StringComparison.OrdinalIgnoreCase)).Checked == 1;
            ObjectFilterValues.Procedures =
                objectsFilter.Find(f => string.Equals(f.Type, ObjectFilterNames.ProceduresString, StringComparison.OrdinalIgnoreCase)).Checked == 1;
            ObjectFilterValues.Functions =
                objectsFilter.Find(f => string.Equals(f.Type, ObjectFilterNames.FunctionsString, StringComparison.OrdinalIgnoreCase)).Checked == 1;
            ObjectFilterValues.Views = objectsFilter.Find(f => string.Equals(f.Type, ObjectFilterNames.ViewsString, StringComparison.OrdinalIgnoreCase)).Checked == 1;
        }

        public void Save(string filePath)
        {
            // These entries are in a different order from the lookups in Load. That does no harm,
            // because Load finds each entry by name rather than by position.
            var objectsFilter = new ObjectsFilter
            {
                new ObjectFilter { Checked = ObjectFilterValues.Encrypted ? 1 : 0, Type = ObjectFilterNames.EncryptedString},
                new ObjectFilter { Checked = ObjectFilterValues.NotEncrypted ? 1 : 0, Type = ObjectFilterNames.NotEncryptedString},
                new ObjectFilter { Checked = ObjectFilterValues.DdlTriggers ? 1 : 0, Type = ObjectFilterNames.DdlTriggersString},
                new ObjectFilter { Checked = ObjectFilterValues.DmlTriggers ? 1 : 0, Type = ObjectFilterNames.DmlTriggersString},
                new ObjectFilter { Checked = ObjectFilterValues.Functions ? 1 : 0, Type = ObjectFilterNames.FunctionsString},
                new ObjectFilter { Checked = ObjectFilterValues.Procedures ? 1 : 0, Type = ObjectFilterNames.ProceduresString},
                new ObjectFilter { Checked = ObjectFilterValues.Views ? 1 : 0, Type = ObjectFilterNames.ViewsString}
            };

            var serializer = new DataSerializer<ObjectsFilter>();
            serializer.Save(objectsFilter, filePath);
        }
    }
}
