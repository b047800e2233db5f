/*
 * Flags for which object types and encryption states a filter lets through; a new instance has
 * every flag true.
 */
namespace SelsaRen.Decrypt.Helpers
{
    public class ObjectFilterValues
    {
        /// <summary>
        /// Combines only the five object-type flags; Encrypted and NotEncrypted do not affect it.
        /// </summary>
        public bool All
        {
            get
            {
                return Views && Functions && Procedures && DdlTriggers && DmlTriggers;
            }
        }
        public bool DdlTriggers { get; set; }
        public bool DmlTriggers { get; set; }
        public bool Encrypted { get; set; }
        public bool Functions { get; set; }
        public bool NotEncrypted { get; set; }
        public bool Procedures { get; set; }
        public bool Views { get; set; }
        public ObjectFilterValues()
        {
            this.Views = true;
            this.Functions = true;
            this.Procedures = true;
            this.DmlTriggers = true;
            this.DdlTriggers = true;
            this.NotEncrypted = true;
            this.Encrypted = true;
        }
    }
}
