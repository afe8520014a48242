/*
 * Carries one document's fields as settable properties, with no logic, defaults or validation.
 */
using System;

namespace CobranzaAutComPre
{
    public class DocumentoDto
    {
        public string CRAZONSOCIAL { get; set; }
        public string CSERIEDOCUMENTO { get; set; }
        public double CFOLIO { get; set; }
        public DateTime CFECHA { get; set; }
        public DateTime CFECHAVENCIMIENTO { get; set; }
        public double CTOTAL { get; set; }
        /// <summary>
        /// CPENDIENTE is stored separately from CTOTAL; nothing here ties the two values together.
        /// </summary>
        public double CPENDIENTE { get; set; }
        public string CNOMBREMONEDA { get; set; }
    }
}
