/*
 * An annotated record keyed by CIDEMPRESA, with three string properties that validation limits to
 * 50 characters each.
 */
using System.ComponentModel.DataAnnotations;

namespace CobranzaAutComPre
{
    public class Empresas
    {
        [Key]
        public int CIDEMPRESA { get; set; }


        [StringLength(50)]
        public string CNOMBREEMPRESA { get; set; }


        [StringLength(50)]
        public string CRUTADATOS { get; set; }


        [StringLength(50)]
        public string CRUTARESPALDOS { get; set; }
    }
}
