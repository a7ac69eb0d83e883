// Stand-in for the traffic-shaping service's client library: its version object. No service is
// installed or answering here, so bIsCfosExist stays false. Compiled into 035_ALRODEXManager.
namespace cfos_obj
{
    public class cfos_ver : cfos
    {
        public bool bIsCfosExist { get; protected set; }

        public cfos_ver() : base()
        {
            bIsCfosExist = false;
        }
    }
}
