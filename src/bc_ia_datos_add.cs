/*
 * Ties an integer idCteProv to a cve/dato string pair, with each string validated to at most 100
 * characters.
 */
using System.ComponentModel.DataAnnotations;

namespace CobranzaAutComPre
{
    public class bc_ia_datos_add
        {

        public int idCteProv { get; set; }


        [StringLength(100)]
        public string cve { get; set; }


        [StringLength(100)]
        public string dato { get; set; }
    }
}
