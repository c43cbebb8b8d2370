/*
 * Contract for presenters that show, check for changes, save and gate editing of a service's
 * run-as account.
 */
using Mivotor.Torrerix.Common.Services;
using Mivotor.Torrerix.ServicesStarter.Views;

namespace Mivotor.Torrerix.ServicesStarter
{
    interface IServiceAccountController
    {
        void CheckForModification();

        void Display();

        void EnableForAdminsOnly(ServiceAccountType domainUser);

        bool Save();
    }
}
