// View models of the installer window, written from their callers in the InstallationView partials:
// RootViewModel (the window's DataContext, with the cancel flag that the engine callbacks answer),
// InstallationViewModel (IVM: detect state, install/uninstall commands, plan and apply) and
// ProgressViewModel (PGVM: progress bar value and message).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SyreFen
{
    public enum InstallationState
    {
        Initializing,
        Detecting,
        Waiting,
        Planning,
        Applying,
        Applied,
        Failed
    }

    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class DelegateCommand : ICommand
    {
        private readonly Action m_execute;
        private readonly Func<bool> m_canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) { return m_canExecute == null || m_canExecute(); }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                m_execute();
        }

        public void RaiseCanExecuteChanged() { CanExecuteChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class RootViewModel : ViewModelBase
    {
        private bool m_canceled;

        public RootViewModel(BootstrapperApplication bootstrapper)
        {
            Bootstrapper = bootstrapper;
            ProgressViewModel = new ProgressViewModel(this);
            InstallationViewModel = new InstallationViewModel(this);
        }

        public BootstrapperApplication Bootstrapper { get; }
        public InstallationViewModel InstallationViewModel { get; }
        public ProgressViewModel ProgressViewModel { get; }

        /// <summary>Set by the view to stop the run; the engine callbacks then answer Cancel.</summary>
        public bool Canceled
        {
            get { return m_canceled; }
            set { m_canceled = value; OnPropertyChanged(nameof(Canceled)); }
        }

        public Result CallbackResult(Result ok)
        {
            return Canceled ? Result.Cancel : ok;
        }
    }

    public class InstallationViewModel : ViewModelBase
    {
        private readonly RootViewModel m_root;
        private InstallationState m_state = InstallationState.Initializing;
        private LaunchAction m_plannedAction = LaunchAction.Unknown;
        private string m_message = string.Empty;

        public InstallationViewModel(RootViewModel root)
        {
            m_root = root;
            RelatedBAUninstallIDs = new List<string>();
            InstallCommand = new DelegateCommand(() => m_plannedAction = LaunchAction.Install);
            UninstallCommand = new DelegateCommand(() => m_plannedAction = LaunchAction.Uninstall);
            CancelCommand = new DelegateCommand(() => m_root.Canceled = true);
            CloseCommand = new DelegateCommand(Close);

            var ba = root.Bootstrapper;
            if (ba != null)
            {
                ba.DetectBegin += (s, e) => InstallationState = InstallationState.Detecting;
                ba.DetectRelatedBundle += OnDetectRelatedBundle;
                ba.DetectMsiFeature += (s, e) => { if (e.State == FeatureState.Local) LocalFeatures++; };
                ba.DetectComplete += (s, e) => InstallationState = e.Status >= 0 ? InstallationState.Waiting : InstallationState.Failed;
                ba.PlanComplete += OnPlanComplete;
                ba.ApplyBegin += (s, e) => InstallationState = InstallationState.Applying;
                ba.ExecuteMsiMessage += (s, e) => { Message = e.Message; e.Result = m_root.CallbackResult(Result.Ok); };
                ba.ApplyComplete += OnApplyComplete;
            }
        }

        public ICommand InstallCommand { get; }
        public ICommand UninstallCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand CloseCommand { get; }

        /// <summary>Action chosen by InstallCommand or UninstallCommand, run by StartApply.</summary>
        public LaunchAction PlannedAction { get { return m_plannedAction; } }

        /// <summary>Bundle ids of related bundles found during detection (older versions of this bundle).</summary>
        public List<string> RelatedBAUninstallIDs { get; }

        /// <summary>Number of MSI features that detection found installed.</summary>
        public int LocalFeatures { get; private set; }

        public bool IsRestartRequired { get; set; }

        public string AppLanguage { get; set; }

        public string Title
        {
            get
            {
                string name = BootstrapperApp.GetStringVariable("WixBundleName");
                return string.IsNullOrEmpty(name) ? "Setup" : name;
            }
        }

        public string Message
        {
            get { return m_message; }
            set { m_message = value; OnPropertyChanged(nameof(Message)); }
        }

        public InstallationState InstallationState
        {
            get { return m_state; }
            set
            {
                m_state = value;
                OnPropertyChanged(nameof(InstallationState));
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Raised on every state change, on the engine's thread.</summary>
        public event EventHandler StateChanged;

        /// <summary>Brings the state back to Waiting before a new plan, and tells the bindings.</summary>
        public void Refresh()
        {
            if (InstallationState != InstallationState.Detecting && InstallationState != InstallationState.Applying)
                m_state = InstallationState.Waiting;
            m_root.Canceled = false;
            OnPropertyChanged(null);
        }

        /// <summary>Hands the chosen action to the engine: plan, and on PlanComplete apply.</summary>
        public void StartApply()
        {
            BootstrapperApp.Model.Engine.Log(LogLevel.Verbose, "IVM: Plan " + m_plannedAction);
            InstallationState = InstallationState.Planning;
            BootstrapperApp.Model.Engine.Plan(m_plannedAction);
        }

        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            if (!RelatedBAUninstallIDs.Contains(e.ProductCode))
                RelatedBAUninstallIDs.Add(e.ProductCode);
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (e.Status >= 0)
            {
                BootstrapperApp.Model.Engine.Apply(BootstrapperApp.Model.WindowHandle);
            }
            else
            {
                BootstrapperApp.Model.Result = e.Status;
                InstallationState = InstallationState.Failed;
            }
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            BootstrapperApp.Model.Result = e.Status;
            IsRestartRequired = e.Restart == ApplyRestart.RestartRequired;
            InstallationState = e.Status >= 0 ? InstallationState.Applied : InstallationState.Failed;
        }

        private void Close()
        {
            if (InstallationState == InstallationState.Applying)
            {
                m_root.Canceled = true;
                return;
            }
            BootstrapperApp.Quit();
        }
    }

    public class ProgressViewModel : ViewModelBase
    {
        private readonly RootViewModel m_root;
        private int m_progress;
        private string m_message = string.Empty;

        public ProgressViewModel(RootViewModel root)
        {
            m_root = root;
            ProgressPhaseMaximum = 20;
            var ba = root.Bootstrapper;
            if (ba != null)
            {
                // The engine's own work fills the install phase of the bar, 70 % to 99 %.
                ba.ApplyBegin += (s, e) => ProgressPhaseMaximum = 99;
                ba.Progress += (s, e) => { Progress = 70 + e.OverallPercentage * 29 / 100; e.Result = m_root.CallbackResult(Result.Ok); };
                ba.ExecuteProgress += (s, e) => e.Result = m_root.CallbackResult(Result.Ok);
                ba.CacheAcquireProgress += (s, e) => e.Result = m_root.CallbackResult(Result.Ok);
                ba.ExecutePackageBegin += (s, e) => { Message = e.PackageId; e.Result = m_root.CallbackResult(Result.Ok); };
            }
        }

        public int Progress
        {
            get { return m_progress; }
            set { m_progress = value; OnPropertyChanged(nameof(Progress)); }
        }

        /// <summary>Highest value the current phase may show.</summary>
        public int ProgressPhaseMaximum { get; set; }

        public string Message
        {
            get { return m_message; }
            set { m_message = value; OnPropertyChanged(nameof(Message)); }
        }
    }
}
