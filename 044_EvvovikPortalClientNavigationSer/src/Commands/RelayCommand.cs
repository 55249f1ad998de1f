using System;
using FenraNo.Commands;

namespace Evvovik.PortalClient.NavigationService.Commands
{
    /// <summary>
    /// The view models' synchronous command: FenraNo's relay command under the name they use.
    /// </summary>
    public class RelayCommand : LanreLixRelayCommand
    {
        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null) : base(execute, canExecute)
        {
        }
    }
}
