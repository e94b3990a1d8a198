namespace WelreVan.VCC.CustomProtocolService
{
    /// <summary>
    /// Serves one object for the interfaces it implements while started.
    /// </summary>
    public class ServiceHost<T>
    {
        private readonly HostFactory hostFactory;

        internal ServiceHost(HostFactory hostFactory, T service)
        {
            this.hostFactory = hostFactory;
            Service = service;
        }

        public T Service { get; private set; }

        public void Start()
        {
            hostFactory.AddService(Service);
        }

        public void Stop()
        {
            hostFactory.RemoveService(Service);
        }
    }
}
