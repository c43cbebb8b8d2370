namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// What a <see cref="ServiceSetup"/> is handed to register the services of a scope. Every
    /// registration is a singleton: the instance given, or one created on its first request.
    /// </summary>
    public interface IServiceRegistration
    {
        /// <summary>
        /// Registers the services that every program of the product gets without naming them: the
        /// discovery access (<c>IDiscoveryAccess</c>), which a program may register again once it
        /// has initialised it.
        /// </summary>
        void RegisterDefaultServices();

        /// <summary>
        /// Registers <paramref name="instance"/> as the service of type <typeparamref name="T"/>.
        /// </summary>
        void RegisterSingleton<T>(T instance);

        /// <summary>
        /// Registers <typeparamref name="T"/> as its own service, created on its first request.
        /// </summary>
        void RegisterSingleton<T>();

        /// <summary>
        /// Registers <typeparamref name="TImpl"/> as the service of type <typeparamref name="TService"/>,
        /// created on its first request.
        /// </summary>
        void RegisterSingleton<TService, TImpl>() where TImpl : TService;

        /// <summary>
        /// Registers one instance of <typeparamref name="TImpl"/>, created on the first request of
        /// either type, as the service of both <typeparamref name="T1"/> and <typeparamref name="T2"/>.
        /// </summary>
        void RegisterSingleton<T1, T2, TImpl>() where TImpl : T1, T2;

        /// <summary>
        /// Registers <typeparamref name="TImpl"/> as the service of type <typeparamref name="TService"/>,
        /// created on its first request by its constructor that takes <paramref name="argument"/>.
        /// </summary>
        void RegisterSingleton<TService, TImpl, TArg>(TArg argument) where TImpl : TService;
    }
}
