/*
 * Uses ServiceLocatorScope, a disposable that makes its registrations the ones
 * ServiceLocator.GetService answers from until it is disposed. Scopes nest: ending an inner scope
 * restores the outer registrations, and ending the last one leaves the locator unscoped. A
 * ServiceSetup's registration runs at the first request, not when the scope opens.
 */
using System;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Discovery.Client;
using Xunit;

namespace Platform.Tests
{
    // The programs register their services in a ServiceLocatorScope at start (075, 077, 001, 062, 031).
    [Collection("WinForms")] // the service locator is global: not beside the admin console tests
    public class ServiceLocatorTests
    {
        public interface IGreeting { string Text { get; } }

        public interface IFarewell { }

        /// <summary>
        /// One class implements both interfaces so a single registration can serve both. The
        /// parameterless constructor is for registrations that give no argument.
        /// </summary>
        private sealed class Greeting : IGreeting, IFarewell
        {
            public Greeting() : this("hello") { }
            public Greeting(string text) { Text = text; }
            public string Text { get; private set; }
        }

        [Fact]
        public void NestedScope_OverridesAServiceAndTheOuterRegistrationReturnsWhenItEnds()
        {
            bool complete = false;
            // The third type argument is the constructor argument's type, and "outer" is the value
            // passed to it.
            var setup = new ServiceSetup(reg => reg.RegisterSingleton<IGreeting, Greeting, string>("outer"));
            setup.OnRegistrationComplete += (sender, e) => complete = true;
            using (new ServiceLocatorScope(setup))
            {
                Assert.False(complete); // registration waits for the first request
                Assert.Equal("outer", ServiceLocator.GetService<IGreeting>().Text);
                Assert.True(complete);

                using (new ServiceLocatorScope(reg => reg.RegisterSingleton<IGreeting>(new Greeting("inner"))))
                {
                    Assert.Equal("inner", ServiceLocator.GetService<IGreeting>().Text);
                }

                Assert.Equal("outer", ServiceLocator.GetService<IGreeting>().Text);
                // A singleton registration returns the same instance on every request.
                Assert.Same(ServiceLocator.GetService<IGreeting>(), ServiceLocator.GetService<IGreeting>());
            }
            Assert.Equal(ServiceLocatorStatus.NotScoped, ServiceLocator.ScopeStatus);
            // Outside any scope, every request throws.
            Assert.Throws<InvalidOperationException>(() => ServiceLocator.GetService<IGreeting>());
        }

        [Fact]
        public void DefaultsAndOneImplementationForTwoInterfaces_AndAMissingServiceIsAnError()
        {
            using (new ServiceLocatorScope(reg =>
            {
                reg.RegisterDefaultServices();
                // One Greeting instance is registered for both interfaces, which the identity
                // check below confirms.
                reg.RegisterSingleton<IGreeting, IFarewell, Greeting>();
            }))
            {
                // 031 asks for the discovery access without registering it
                Assert.Same(DiscoveryAccess.Instance, ServiceLocator.GetService<IDiscoveryAccess>());
                Assert.Same(ServiceLocator.GetService<IGreeting>(), ServiceLocator.GetService<IFarewell>());
                // An unregistered type is an error, not null.
                Assert.Throws<InvalidOperationException>(() => ServiceLocator.GetService<ServiceLocatorTests>());
            }
        }
    }
}
