/*
 * Tests the licence manager through its public calls. Each test gets its own temporary folder,
 * issues licence files with a second manager that holds the same secret, and hands them to the
 * manager under test. The test then checks that manager's state, its text and the licence file it
 * leaves. Modal windows opened along the way are answered through Ui button clicks.
 */
using System;
using System.IO;
using QuariRen.Utility.RPLicenceManager;
using Xunit;
using State = QuariRen.Utility.RPLicenceManager.LicenceManager.LicenceState;

namespace QuariRen.Tests
{
    /// <summary>
    /// Each test has its own folder. Licences are issued with the library's own calls on a second
    /// manager that holds the tests' secret, and brought in as a user would.
    /// </summary>
    public class LicenceManagerTests : IDisposable
    {
        private const string Secret = "tests' own secret";
        /// <summary>
        /// xUnit builds a new instance for each test, so this random name under the temp folder
        /// gives every test its own folder, and Dispose deletes that folder with everything in it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string licencePath, issuedPath;

        public LicenceManagerTests()
        {
            Directory.CreateDirectory(folder);
            licencePath = Path.Combine(folder, "licence.txt");
            issuedPath = Path.Combine(folder, "issued.txt");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Every manager reads the same licencePath, so a later call sees the file an earlier one
        /// left; demoDays sets how long a first-use file stays a demo.
        /// </summary>
        private LicenceManager Manager(int demoDays = 30)
        {
            return new LicenceManager(licencePath, "Tests", Secret, demoDays);
        }

        /// <summary>
        /// Issues a licence for machineId with the given expiry and code, then returns path so it
        /// can be passed straight to ActivateLicence or ReactivateLicence.
        /// </summary>
        private static string Write(string path, string machineId, DateTime expiry, int code)
        {
            new LicenceManager(path, "Tests", Secret, immediate_load: false).WriteChecksummedLicence(machineId, expiry, code);
            return path;
        }

        [Fact]
        public void WithNoLicenceFileTheStateIsInvalidForThisMachine()
        {
            var manager = Manager();
            Assert.Equal(State.Invalid, manager.Current_LicenceState);
            Assert.Equal(6, manager.MachineID().Length);
            Assert.Equal("Invalid licence for machine ID: " + manager.MachineID(), manager.LicenceText());
            Assert.False(manager.ExpiresSoon());
        }

        [Fact]
        public void FirstUseBecomesADemoThatExpiresAfterTheDemoDays()
        {
            // This is the first-use file the example writes; loading it makes a demo ending the
            // default 30 days from now and rewrites the file under this machine's ID.
            Write(licencePath, "000000", DateTime.Now, -9);
            var manager = Manager();
            Assert.Equal(State.Demo, manager.Current_LicenceState);
            Assert.EndsWith(LicenceFile.Date2String(DateTime.Now.AddDays(30)), manager.LicenceText());
            Assert.StartsWith(manager.MachineID() + Environment.NewLine, File.ReadAllText(licencePath));

            // The first load replaced the first-use file, so it is written again; with -1 demo
            // days the new demo is already expired.
            Write(licencePath, "000000", DateTime.Now, -9);
            Assert.Equal(State.DemoExpired, Manager(-1).Current_LicenceState);
        }

        [Fact]
        public void IssuedLicenceActivatesUntilItExpires()
        {
            var manager = Manager();
            manager.ActivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddYears(1), 1));
            Assert.Equal(State.Activated, manager.Current_LicenceState);
            Assert.False(manager.ExpiresSoon());

            // A licence dated two days ago still activates, but only as ActivatedExpired.
            manager.ActivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddDays(-2), 1));
            Assert.Equal(State.ActivatedExpired, manager.Current_LicenceState);
        }

        [Fact]
        public void ExpiresSoonIsDecidedAfreshOnEachLoad()
        {
            var manager = Manager();
            // Three days left counts as expiring soon, a year does not, and the second activation
            // clears the flag the first one set.
            manager.ActivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddDays(3), 1));
            Assert.True(manager.ExpiresSoon());
            manager.ActivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddYears(1), 1));
            Assert.False(manager.ExpiresSoon());
        }

        [Fact]
        public void InvalidLicencesAreMovedAside()
        {
            var manager = Manager();
            string id = manager.MachineID(), expiry = LicenceFile.Date2String(DateTime.Now.AddYears(1));
            string code = LicenceManager.GetValidActivationCodes(id, Secret, 15)[1];
            // Picks an ID that surely differs from this machine's, so the first licence is well
            // formed but issued to another machine.
            string otherMachine = id == "ABCDEF" ? "ABCDEG" : "ABCDEF";
            // The four ways to fail are another machine's licence, a checksum with a digit
            // appended, text that is no licence, and a matching checksum over the code ZZZZZZ,
            // which leaves only the code wrong.
            var invalidLicences = new[]
            {
                File.ReadAllText(Write(issuedPath, otherMachine, DateTime.Now.AddYears(1), 1)),
                string.Join("\n", id, code, manager.GetLicenceChecksum(id, code, expiry) + "0", expiry),
                "not a licence",
                string.Join("\n", id, "ZZZZZZ", manager.GetLicenceChecksum(id, "ZZZZZZ", expiry), expiry),
            };
            // OK is clicked on any window opened while these are refused; after each one there is
            // no licence.txt, and the refused text sits in licence.inv.
            using (Ui.Click("OK"))
            {
                foreach (string licence in invalidLicences)
                {
                    File.WriteAllText(issuedPath, licence);
                    manager.ActivateLicence(issuedPath);
                    Assert.Equal(State.Invalid, manager.Current_LicenceState);
                    Assert.False(File.Exists(licencePath));
                    Assert.Equal(licence, File.ReadAllText(Path.Combine(folder, "licence.inv")));
                }
            }
        }

        [Fact]
        public void DeactivationAsksFirstAndGivesTheDeactivationCode()
        {
            var manager = Manager();
            manager.ActivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddYears(1), 1));
            // Cancelling the confirmation returns false and leaves the licence active.
            using (Ui.Click("Cancel"))
            {
                Assert.False(manager.DeactivateLicence());
            }
            Assert.Equal(State.Activated, manager.Current_LicenceState);

            using (Ui.Click("OK"))
            {
                Assert.True(manager.DeactivateLicence());
            }
            Assert.Equal(State.Deactivated, manager.Current_LicenceState);
            Assert.Contains("Deactivation code: " + manager.GetDeactivationCode(), manager.LicenceText());
            Assert.Equal(manager.GetDeactivationCode(), File.ReadAllLines(licencePath)[1]);
        }

        [Fact]
        public void ReactivationTakesOnlyAReactivationLicence()
        {
            var manager = Manager();
            manager.ActivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddYears(1), 1));
            using (Ui.Click("OK"))
            {
                manager.DeactivateLicence();
                // ReactivateLicence refuses the licence issued with code 1 and leaves the state
                // Deactivated, while the one issued with code 5 on the next call activates it.
                manager.ReactivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddYears(1), 1));
            }
            Assert.Equal(State.Deactivated, manager.Current_LicenceState);

            manager.ReactivateLicence(Write(issuedPath, manager.MachineID(), DateTime.Now.AddYears(1), 5));
            Assert.Equal(State.Activated, manager.Current_LicenceState);
        }
    }
}
