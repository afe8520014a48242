/*
 * Static properties hold the active base and company name, shared process-wide.
 */
namespace CobranzaAutComPre
{
    static class Ambiente
        {
        public static string baseActiva { get; set; }
        public static string nombreEmpresa { get; set; }
    }
}
