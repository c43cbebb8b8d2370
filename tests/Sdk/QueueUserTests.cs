using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimerel.Torrerix.Sdk;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Interfaces.Licensing;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using Xunit;

namespace Sdk.Tests
{
    // 070's queue, logon and tokens and licence client, opened through CmSdk as an SDK program
    // does, over the platform's stand-ins (stubs/Servers: users.xml, the licence server that refuses, and the
    // instrument controllers of the list file that INSTRUMENT_LIST points at).
    [Collection("Sdk")]
    public class QueueUserTests : IDisposable
    {
        private const string Lab = @"<InstrumentServers>
  <InstrumentServer Name='LabPC1'>
    <Instrument Name='HPLC_1' RunState='Running'>
      <Sequence Uri='chrom://localhost/Lab/Assay/Run_1' State='Running' Injections='12' />
      <Sequence Uri='chrom://localhost/Lab/Assay/Run_2' State='Pending' Injections='8' />
    </Instrument>
    <Instrument Name='GC_1' RunState='Idle' />
  </InstrumentServer>
</InstrumentServers>";

        private readonly string m_List = Path.Combine(Path.GetTempPath(), "Sdk.instruments." + Guid.NewGuid().ToString("N") + ".xml");
        private readonly CmSdkScope m_Scope;

        public QueueUserTests()
        {
            File.WriteAllText(m_List, Lab);
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", m_List);
            m_Scope = new CmSdkScope(Path.GetDirectoryName(typeof(CmSdk).Assembly.Location), true, false);
        }

        public void Dispose()
        {
            CmSdk.GetLogon().DoLogoff();
            m_Scope.Dispose();
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", null);
            File.Delete(m_List);
        }

        private static IQueueControl Queue(string instrumentName)
        {
            IInstrument instrument;
            Assert.True(CmSdk.GetInstrumentAccess().TryFindInstrument(new Uri("instrument://LabPC1/" + instrumentName), out instrument));
            instrument.EndConnect(instrument.BeginConnect(null, null));
            return instrument.QueueControl;
        }

        private static IRole Role(string name)
        {
            return CmSdk.GetLogon().AvailableRoles.Single(role => role.Name == name);
        }

        // A sequence added to an idle instrument's queue is in the controller's queue and in QueueItems.
        [Fact]
        public void AddItem_QueuesTheSequenceOnTheController()
        {
            IQueueControl queue = Queue("GC_1");
            var sequence = new Uri("chrom://localhost/Lab/Assay/Run_3");

            queue.AddItem(sequence);

            Assert.Equal(new[] { sequence }, queue.QueueItems.Select(item => item.SequenceUri));
            Assert.Contains("Run_3", File.ReadAllText(m_List));
        }

        // The queue's rules: no sequence twice, indices inside the queue, a running item stays where it is.
        [Fact]
        public void QueueChanges_RefuseDuplicatesBadIndicesAndRunningItems()
        {
            IQueueControl queue = Queue("HPLC_1");

            var duplicate = Assert.Throws<AggregateException>(() => queue.AddItem(new Uri("chrom://localhost/Lab/Assay/Run_2")));
            Assert.IsType<InstrumentException>(duplicate.InnerException);
            Assert.Throws<IndexOutOfRangeException>(() => queue.RemoveItem(2));
            Assert.Throws<InstrumentException>(() => queue.MoveItem(1, 0));

            Assert.Equal(new[] { "Run_1", "Run_2" }, queue.QueueItems.Select(item => item.SequenceUri.Segments.Last()));
        }

        // MoveItem returns once the queue shows the item at its new place; RemoveItem once it is gone.
        [Fact]
        public void MoveAndRemove_WaitForTheControllersQueue()
        {
            IQueueControl queue = Queue("GC_1");
            queue.AddItem(new Uri("chrom://localhost/Lab/Assay/Run_3"));
            queue.AddItem(new Uri("chrom://localhost/Lab/Assay/Run_4"));

            queue.MoveItem(1, 0);
            Assert.Equal(new[] { "Run_4", "Run_3" }, queue.QueueItems.Select(item => item.SequenceUri.Segments.Last()));
            queue.RemoveItem(0);
            Assert.Equal(new[] { "Run_3" }, queue.QueueItems.Select(item => item.SequenceUri.Segments.Last()));
        }

        // An empty queue fails the ready check and does not start; the caller's controller is told so.
        [Fact]
        public void CheckAndStartQueue_OnAnEmptyQueue_FailsTheReadyCheck()
        {
            IQueueControl queue = Queue("GC_1");
            var controller = new RecordingController();

            IReadyCheckResults results = queue.CheckAndStartQueue(controller);

            Assert.NotEmpty(results.Items);
            Assert.Equal(ReadyCheckState.Failed, controller.States.Last());
            Assert.NotEqual(SequenceQueueState.Running, queue.QueueState);
        }

        // The extended reset is a licensed feature; the licence server refuses it, so the call is refused.
        [Fact]
        public void ResetItemStateExtended_WithoutTheLicensedFeature_IsRefused()
        {
            IQueueControl queue = Queue("HPLC_1");

            Assert.Throws<InvalidOperationException>(() => queue.ResetItemStateExtended(new Uri("chrom://localhost/Lab/Assay/Run_1"), null, false));
        }

        // A token made for another user runs an action as that user; once destroyed it is no longer known.
        [Fact]
        public void Token_RunsTheActionAsItsUser_UntilDestroyed()
        {
            ILogon logon = CmSdk.GetLogon();
            logon.DoSilentLogon("operator", "operator", Role("Operator"));
            Assert.Equal("operator", logon.LoggedOnUserName);

            string token = logon.CreateToken("admin", "admin", Role("Administrator"));
            string actingUser = null;
            logon.PerformAuthenticatedAction(() => actingUser = logon.LoggedOnUserName, token);
            Assert.Equal("admin", actingUser);
            Assert.Equal("operator", logon.LoggedOnUserName);

            logon.DestroyToken(token);
            Assert.Throws<TokenNotFoundException>(() => logon.PerformAuthenticatedAction(() => { }, token));
        }

        // The token rules: only a member of the role, only with the right password; a forged string is no token.
        [Fact]
        public void CreateToken_RefusesNonMembersAndWrongPasswords_AndForgedTokensAreInvalid()
        {
            ILogon logon = CmSdk.GetLogon();

            Assert.Throws<UserManagementException>(() => logon.CreateToken("operator", "operator", Role("Administrator")));
            Assert.Throws<UserManagementException>(() => logon.CreateToken("admin", "wrong", Role("Administrator")));
            Assert.Throws<InvalidTokenException>(() => logon.PerformAuthenticatedAction(() => { }, Convert.ToBase64String(new byte[48])));
        }

        // A wrong password fails the logon with a message in words.
        [Fact]
        public void DoSilentLogon_WithAWrongPassword_FailsWithAPlainMessage()
        {
            Assert.Equal("Logon failed.", Assert.Throws<UserManagementException>(() => CmSdk.GetLogon().DoSilentLogon("admin", "wrong", null)).Message);
        }

        // In user mode, privileges need a logged-on user.
        [Fact]
        public void CheckPrivilege_WithoutLogon_ThrowsNotLoggedOn()
        {
            ILogon logon = CmSdk.GetLogon();
            logon.DoLogoff();

            Assert.False(logon.HasPrivilege("CreateInstrumentMethod"));
            Assert.Throws<NotLoggedOnException>(() => logon.CheckPrivilege("CreateInstrumentMethod"));
        }

        // A user's roles are resolved from the user management: admin is in both roles, logs on as Administrator.
        [Fact]
        public void AvailableUsers_CarryTheirRolesAndDefaultRole()
        {
            IUserData admin = CmSdk.GetLogon().AvailableUsers.Single(user => user.Name == "admin");

            Assert.Equal(new[] { "Administrator", "Operator" }, admin.Roles.Select(role => role.Name).OrderBy(name => name));
            Assert.Equal("Administrator", admin.DefaultLogonRole.Name);
        }

        // The licence server stand-in refuses: the licence client hands back a licence that grants nothing.
        [Fact]
        public void ConsumeLicense_GrantsNothing_FromTheRefusingServer()
        {
            ILicenseClient client = CmSdk.GetLicenseClient();

            ILicenseInfo license = client.ConsumeLicense(new List<string> { "DataClient" });

            Assert.Equal(0, license.GrantedLicense["DataClient"]);
            Assert.Empty(license.GrantedLicense.LicenseIds);
            Assert.False(CmSdk.IsFeatureEnabled(Feature.IncompleteQueueStatus));
            Assert.True(client.TryReleaseLicense());
        }

        private sealed class RecordingController : IReadyCheckController
        {
            public readonly List<ReadyCheckState> States = new List<ReadyCheckState>();

            public bool Canceled
            {
                get { return false; }
            }

            public void SetState(ReadyCheckState state)
            {
                States.Add(state);
            }

            public void SetOperation(ReadyCheckOperation operation)
            {
            }
        }
    }
}
