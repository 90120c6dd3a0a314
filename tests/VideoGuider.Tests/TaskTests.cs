/*
 * Each test writes the registry values a task reads, then reads the reported string through a
 * one-off handler; one test runs all five tasks through TaskManger to check their order. Set
 * records each value it writes, and Dispose removes those values and the temp file after each
 * test.
 */
namespace VideoGuider.Tests
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// All registry tests stay in this one class, so that xunit runs them one at a time. Each test
    /// writes the values it needs; Dispose deletes them.
    /// </summary>
    public class TaskTests : IDisposable
    {
        /// <summary>
        /// Imaging and Display end in subkey 0000: Task1 scans any subkey of its class key, while
        /// Task5 reads 0000 itself.
        /// </summary>
        private const string Imaging = @"SYSTEM\CurrentControlSet\Control\Class\{6bdd1fc6-810f-11d0-bec7-08002be2092f}\0000";
        private const string Webcam = @"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\webcam\NonPackaged\C:#Booth#booth.exe";
        private const string Booth = @"SOFTWARE\ALRAVO\VideoGuider";
        private const string Guard = @"SOFTWARE\ALRAVO\VideoGuard";
        private const string Service = @"SYSTEM\CurrentControlSet\Services\VideoGuider";
        private const string Preferred = @"SOFTWARE\Microsoft\DirectShow\Preferred";
        private const string Mjpg = "{47504A4D-0000-0010-8000-00AA00389B71}";
        private const string Display = @"SYSTEM\CurrentControlSet\Control\Class\{4d36e968-e325-11ce-bfc1-08002be10318}\0000";

        /// <summary>
        /// Root, path and value name of each value Set wrote. Keys created along the way are left
        /// in place.
        /// </summary>
        private List<Tuple<RegistryKey, string, string>> written = new List<Tuple<RegistryKey, string, string>>();
        /// <summary>
        /// GetTempFileName creates an empty file, so this path exists until a test or Dispose
        /// deletes it.
        /// </summary>
        private string file = Path.GetTempFileName();

        public void Dispose()
        {
            foreach (Tuple<RegistryKey, string, string> value in this.written)
            {
                using (RegistryKey key = value.Item1.OpenSubKey(value.Item2, true))
                {
                    // Passing false means no throw if a test wrote the same value twice and it is
                    // already gone.
                    key.DeleteValue(value.Item3, false);
                }
            }
            File.Delete(this.file);
        }

        [Fact]
        public void TasksRunInRowOrderAndReportEachCheck()
        {
            this.Set(Registry.LocalMachine, Imaging, "DriverDesc", "USB Camera");
            // Versions 2 and 1 differ, so Task2 reports Error. The DirectShow value names a
            // decoder other than the accepted one, so Task4 reports Error.
            this.Set(Registry.CurrentUser, Booth, "Version", 2);
            this.Set(Registry.CurrentUser, Guard, "Version", 1);
            // The temp file exists, so Task3 passes; NVIDIA is not Microsoft, so Task5 passes.
            this.Set(Registry.LocalMachine, Service, "ImagePath", this.file);
            this.Set(Registry.LocalMachine, Preferred, Mjpg, "{00000000-1111-2222-3333-444444444444}");
            this.Set(Registry.LocalMachine, Display, "ProviderName", "NVIDIA");
            IBHTask[] tasks = { new Task1(), new Task2(), new Task3(), new Task4(), new Task5() };
            List<string> results = new List<string>();
            CountdownEvent done = new CountdownEvent(tasks.Length);
            TaskManger manger = new TaskManger();
            for (int i = 0; i < tasks.Length; i++)
            {
                // A copy of i for the closure; capturing i itself would give every handler the
                // final value 5.
                int row = i;
                tasks[i].ReceivedInfo += (sender, e) =>
                {
                    // Handlers run on TaskManger's worker thread, one task after another, so these
                    // adds never overlap.
                    results.Add(row + ":" + e.Content);
                    done.Signal();
                };
                manger.AddTask(tasks[i]);
            }

            manger.Start();

            // Start returns at once, so the test blocks until all five signals arrive or thirty
            // seconds pass.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(new[] { "0:Seccess", "1:Error", "2:Normal", "3:Error", "4:Normal" }, results);
        }

        [Fact]
        public void DeviceMustBeFoundAndNotInUse()
        {
            // Nothing is written yet, so the test expects the machine to have no DriverDesc under
            // that class key.
            Assert.Equal("Error", Result(new Task1()));
            this.Set(Registry.LocalMachine, Imaging, "DriverDesc", "USB Camera");
            // A nonzero stop time means the camera was released, so the device counts as free.
            this.Set(Registry.CurrentUser, Webcam, "LastUsedTimeStop", 133000000000000000L);
            Assert.Equal("Seccess", Result(new Task1()));
            this.Set(Registry.CurrentUser, Webcam, "LastUsedTimeStop", 0L);
            Assert.Equal("Error", Result(new Task1()));
        }

        [Fact]
        public void CheckThatThrowsReportsException()
        {
            this.Set(Registry.LocalMachine, Imaging, "DriverDesc", "USB Camera");
            // Non-numeric text makes Convert.ToInt64 throw inside Check, which Run turns into
            // Exception.
            this.Set(Registry.CurrentUser, Webcam, "LastUsedTimeStop", "not a time");
            Assert.Equal("Exception", Result(new Task1()));
        }

        [Fact]
        public void BoothVersionMustMatchTheRecordedOne()
        {
            // Booth's version is unset at first, then 2 against 1 differs, then boxed 1 equals
            // boxed 1.
            this.Set(Registry.CurrentUser, Guard, "Version", 1);
            Assert.Equal("Error", Result(new Task2()));
            this.Set(Registry.CurrentUser, Booth, "Version", 2);
            Assert.Equal("Error", Result(new Task2()));
            this.Set(Registry.CurrentUser, Booth, "Version", 1);
            Assert.Equal("Normal", Result(new Task2()));
        }

        [Fact]
        public void ServicePathMustNameAnExistingFile()
        {
            Assert.Equal("Error", Result(new Task3()));
            // Quoted as service paths often are; Task3 trims the quotes before File.Exists.
            this.Set(Registry.LocalMachine, Service, "ImagePath", "\"" + this.file + "\"");
            Assert.Equal("Normal", Result(new Task3()));
            File.Delete(this.file);
            Assert.Equal("Error", Result(new Task3()));
        }

        [Fact]
        public void MjpgDecoderMustBeWindowsOwnOrUnset()
        {
            // With no preferred decoder Task4 passes; lower-case text of the accepted value also
            // passes because the comparison ignores case.
            Assert.Equal("Normal", Result(new Task4()));
            this.Set(Registry.LocalMachine, Preferred, Mjpg, "{301056d0-6dff-11d2-9eeb-006008039e37}");
            Assert.Equal("Normal", Result(new Task4()));
            this.Set(Registry.LocalMachine, Preferred, Mjpg, "{00000000-1111-2222-3333-444444444444}");
            Assert.Equal("Error", Result(new Task4()));
        }

        [Fact]
        public void DisplayDriverMustBeAVendors()
        {
            Assert.Equal("Error", Result(new Task5()));
            this.Set(Registry.LocalMachine, Display, "ProviderName", "Microsoft");
            Assert.Equal("Error", Result(new Task5()));
            this.Set(Registry.LocalMachine, Display, "ProviderName", "Intel Corporation");
            Assert.Equal("Normal", Result(new Task5()));
        }

        /// <summary>
        /// Run raises ReceivedInfo synchronously, so content is set before it returns.
        /// </summary>
        private static string Result(IBHTask task)
        {
            string content = null;
            task.ReceivedInfo += (sender, e) => content = e.Content;
            task.Run();
            return content;
        }

        private void Set(RegistryKey root, string path, string name, object value)
        {
            // CreateSubKey opens the key writable and creates any missing keys on the path.
            using (RegistryKey key = root.CreateSubKey(path))
            {
                key.SetValue(name, value);
            }
            this.written.Add(Tuple.Create(root, path, name));
        }
    }
}
