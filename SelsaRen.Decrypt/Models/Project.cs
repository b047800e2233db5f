using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SelsaRen.Common.MsSQL.Db;
using SelsaRen.Common.Scripting;
using SelsaRen.Decrypt.Helpers;

namespace SelsaRen.Decrypt.Models
{
    /// <summary>
    /// The server and database the decrypt tool works on, the object kinds it loads from them and
    /// the filter shown over the loaded objects.
    /// </summary>
    public class Project : ISqlObjectFilter
    {
        #region Properties

        public bool DdlTriggers { get; set; } = true;
        public bool DmlTriggers { get; set; } = true;
        public bool Functions { get; set; } = true;
        public bool Procedures { get; set; } = true;
        public bool Views { get; set; } = true;

        /// <summary>
        /// Whether only encrypted objects are loaded.
        /// </summary>
        public bool LoadEncryptedOnly { get; set; }

        /// <summary>
        /// Whether the project was opened from a project file, whose filter it then restores.
        /// </summary>
        public bool IsProjectFile { get; set; }

        public ObjectFilterValues ObjectFilterValues { get; set; } = new ObjectFilterValues();

        [XmlIgnore]
        public MsSQLConnectionInfo Server { get; set; }

        public string DatabaseName { get; set; }

        /// <summary>
        /// The object classes to load, from the kind flags.
        /// </summary>
        [XmlIgnore]
        public SqlObjClass[] Classes
        {
            get
            {
                var classes = new List<SqlObjClass>();
                if (Procedures)
                {
                    classes.Add(SqlObjClass.Procedure);
                }
                if (Views)
                {
                    classes.Add(SqlObjClass.View);
                }
                if (Functions)
                {
                    classes.Add(SqlObjClass.Function);
                }
                if (DmlTriggers)
                {
                    classes.Add(SqlObjClass.DmlTrigger);
                }
                if (DdlTriggers)
                {
                    classes.Add(SqlObjClass.DdlTrigger);
                }
                return classes.ToArray();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when what the project loads has changed.
        /// </summary>
        public event EventHandler ProjectChanged;

        #endregion

        #region Methods

        public void OnProjectChanged()
        {
            ProjectChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
