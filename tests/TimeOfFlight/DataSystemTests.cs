using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Norrato.TOFDS;
using Norrato.TOFDS.Common;
using Norrato.TOFDS.Interop;
using Xunit;

namespace TimeOfFlight.Tests
{
    public class DataSystemTests
    {
        [Fact]
        public void Preferences_keep_application_settings_in_the_data_folder_and_the_registry()
        {
            string path = Preferences.AppDataPath("patterns.xml");
            Assert.Contains("Norrato International", path);
            Assert.True(Directory.Exists(Path.GetDirectoryName(path)));

            Preferences.AccessAppRegistryKey("Settings", true, key => key.SetValue("Language", "en"));
            object value = null;
            Preferences.AccessAppRegistryKey("Settings", key => value = key.GetValue("Language"));
            Assert.Equal("en", value);
        }

        [Fact]
        public void A_made_up_serial_key_grants_no_execution_type()
        {
            Assert.Equal(Norrato.TOFDS.GlobalObject.ExecutionType.None, Preferences.ExecutionType("123-456-789", "User 12"));
        }

        [Fact]
        public void Method_parameters_survive_serialization()
        {
            var tpl = new TOFParameterList();
            tpl.Append("paramAcqModPeriod", 4.0);
            tpl.Append("paramName", "Sample 1");
            var ms = new MemoryStream();
            tpl.Serialize(new BinaryWriter(ms));
            ms.Position = 0;
            var copy = new TOFParameterList();
            copy.Deserialize(new BinaryReader(ms));
            Assert.Equal("Sample 1", copy.ReadString("paramName", ""));
            Assert.Equal("4", copy.ReadString("paramAcqModPeriod", "0"));
        }

        [Fact]
        public void Readings_taken_over_from_a_master_list_read_back_under_their_names()
        {
            var master = new TOFParameterList();
            master.Append("lens", "100");
            master.Append("lens read u", "99");
            master.Append("lens read i", "2");
            master.Append("oven read t", "150");
            var tpl = new TOFParameterList();
            tpl.UpdateFrom(master);
            Assert.Equal("99", tpl.ReadString("lens read u", ""));
            Assert.Equal("2", tpl.ReadString("lens read i", ""));
            Assert.Equal("150", tpl.ReadString("oven read t", ""));
        }

        [Fact]
        public void Polynomial_fits_go_through_the_origin_and_weigh_every_term()
        {
            double[] x = { 1, 2, 3, 4, 5, 6 };
            double[] y = { 2.1, 3.9, 6.2, 7.8, 10.1, 12.2 };
            double[] w = { 1, 1, 1, 1, 1, 10 };

            // the weighted least-squares line (normal equations with the weights in every sum)
            double[] weighted = DataRegression.PolynomialFit(x, y, w, false, 1);
            Assert.Equal(-0.0725, weighted[0], 6);
            Assert.Equal(2.0425, weighted[1], 6);

            double[] origin = DataRegression.PolynomialFit(x, new double[] { 1.5, 6, 13.5, 24, 37.5, 54 }, null, true, 2);
            Assert.Equal(0.0, origin[0], 9);
            Assert.Equal(0.0, origin[1], 6);
            Assert.Equal(1.5, origin[2], 6);
        }

        [Fact]
        public void A_log_retention_index_pattern_converts_times_to_indices_and_back()
        {
            var pattern = new RetentionIndexManager.RIPattern { UseLog = true };
            pattern.UpdatePattern(2, 800);
            pattern.UpdatePattern(4, 900);
            pattern.UpdatePattern(8, 1000);

            Assert.Equal(400.0, pattern.CalculateRI(1), 6);
            Assert.Equal(3.0, pattern.CalculateRTFromRI(pattern.CalculateRI(3)), 6);
            Assert.Equal(16.0, pattern.CalculateRTFromRI(pattern.CalculateRI(16)), 6);
        }

        [Fact]
        public void Peaks_and_valleys_of_a_chromatogram_alternate()
        {
            var x = new double[41];
            var y = new double[41];
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = i;
                y[i] = 1.0 + 100 * Math.Exp(-(i - 10) * (i - 10) / 8.0) + 50 * Math.Exp(-(i - 30) * (i - 30) / 8.0);
            }
            int[] peaks = null, valleys = null;
            PeakDetector.GetPeaksAndValleys(x, y, 1, ref peaks, ref valleys);
            Assert.Equal(new[] { 10, 30 }, peaks);
            Assert.Equal(new[] { 0, 20, 40 }, valleys);
        }

        [Fact]
        public void The_in_house_baseline_ends_on_the_last_sample()
        {
            var x = new double[41];
            var y = new double[41];
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = i;
                y[i] = 1.0 + 100 * Math.Exp(-(i - 10) * (i - 10) / 8.0) + 50 * Math.Exp(-(i - 30) * (i - 30) / 8.0);
            }
            double[] baseline = null;
            PeakDetector.GenerateInHouseBaseLine(x, y, 1, 1, ref baseline);
            Assert.Equal(41, baseline.Length);
            Assert.Equal(y[40], baseline[40], 6);
        }

        [Fact]
        public void A_pressure_in_bar_converts_to_kilopascal_and_back()
        {
            Assert.Equal(100.0, Preferences.ConvertUnits(1.0, Norrato.TOFDS.GlobalObject.Units.bar, Norrato.TOFDS.GlobalObject.Units.kPa), 6);
            Assert.Equal(2.0, Preferences.ConvertUnits(200.0, Norrato.TOFDS.GlobalObject.Units.kPa, Norrato.TOFDS.GlobalObject.Units.bar), 6);
        }

        [Fact]
        public void A_scanset_goes_into_native_memory_and_back_whole()
        {
            var ss = new Scanset(3, 1);
            ss.timeStamp = 123.0;
            for (int i = 0; i < 3; i++)
            {
                ss.sampleValue[i] = 40.0 + i;
                ss.intensity[i] = 10.0 * (i + 1);
            }
            ss.profileTimeStamp[0] = 2.5;
            ss.profileIntensity[0] = 60.0;
            IntPtr p = Marshal.AllocHGlobal(ss.Size);
            try
            {
                ss.Serialize(p);
                var copy = new Scanset(p);
                Assert.True(ss.Compare(copy));
                Assert.Equal(60.0, copy.CalcTIC());
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [Fact]
        public void Consecutive_scansets_of_a_raw_file_are_read_in_turn()
        {
            // two scansets: block id "SD04", header (fraction, seconds, samples, profiles), 16-byte samples, 12-byte profiles
            string file = Path.GetTempFileName();
            using (var w = new BinaryWriter(File.Create(file)))
            {
                for (uint scan = 0; scan < 2; scan++)
                {
                    w.Write(0x34304453u);
                    w.Write(0u); w.Write(60u * scan); w.Write(3u); w.Write(1u);
                    for (uint i = 0; i < 3; i++)
                    {
                        w.Write(1000u * (i + 1)); w.Write(10.0 * (scan + 1)); w.Write(0u);
                    }
                    w.Write(0u); w.Write(60u * scan); w.Write(100u + scan);
                }
            }
            using (var buffer = new ReadAheadBuffer(file))
            {
                for (int scan = 0; scan < 2; scan++)
                {
                    Scanset ss = buffer.ReadScanset(buffer.ReadUInt32(), 0, 1000);
                    Assert.Equal(3, ss.numSamples);
                    Assert.Equal(new[] { 1.0, 2.0, 3.0 }, new[] { ss.sampleValue[0], ss.sampleValue[1], ss.sampleValue[2] });
                    Assert.Equal(30.0 * (scan + 1), ss.intensityTIC);
                    Assert.Equal(100.0 + scan, ss.profileIntensity[0]);
                    Assert.Equal(80 * scan + 4, ss.lPos);
                }
            }
            File.Delete(file);
        }

        private class Chromatogram : SpectralData
        {
            public Chromatogram(string sFileName) : base(sFileName) { }
        }

        private class SlowSource : SpectralData
        {
            public bool bFailedOnce;

            public override Scanset GetScanSet(int iScanset, string sMass, System.Threading.ManualResetEvent mreCancelGet, ref int iType)
            {
                // the source is not ready for scanset 1 at the first fetch
                if (iScanset == 1 && !bFailedOnce)
                {
                    bFailedOnce = true;
                    throw new Exception("not yet acquired");
                }
                return new Scanset(1, 1);
            }
        }

        [Fact]
        public void A_pipeline_sink_gets_a_scanset_that_the_source_had_not_ready_at_first()
        {
            var delivered = new List<int>();
            var ended = new System.Threading.ManualResetEvent(false);
            var pipeline = new ScansetPipeline(new SlowSource(), false, false);
            pipeline.m_iMaxScanset = 2;
            pipeline.AddSink("sink", () => "TIC", (sd, ss, n) => delivered.Add(n), (sd, n) => ended.Set(), true);
            for (int i = 0; i < 100 && delivered.Count < 3; i++)
                System.Threading.Thread.Sleep(50);
            pipeline.Complete();
            Assert.True(ended.WaitOne(5000));
            pipeline.Close();
            Assert.Equal(new[] { 0, 1, 2 }, delivered);
        }

        [Fact]
        public void The_remote_chart_server_answers_its_proxy_on_loopback()
        {
            Preferences.AccessAppRegistryKey("Sequencer\\Settings", true, key => key.SetValue("ConnectionInterfaceIP", "127.0.0.1"));
            var data = new Chromatogram("run1.tof");
            Assert.Equal("127.0.0.1", data.RCAIp);
            var proxy = Norrato.TOFDS.UserInterface.RemoteChartProxy.GetChartProxy(typeof(Chromatogram).FullName, "127.0.0.1", data.RCAPort);
            Assert.Equal("run1.tof", proxy.FileName);
        }

        private class Adder : SharedObject
        {
            public Adder(List<string> hosts) : base(hosts, "TimeOfFlight.Tests.Adder") { }

            protected override void RaiseEvent(string sEvent, object[] arrParams) { }

            public int Add(int a, int b) { return a + b; }

            public int RemoteAdd(int a, int b) { return (int)ProxyMethod("Add", false, a, b); }
        }

        [Fact]
        public void The_shared_object_server_answers_a_proxy_on_loopback()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Preferences.AccessAppRegistryKey("SharedObject", true, key =>
            {
                key.SetValue("ConnectionInterfaceIP", "127.0.0.1");
                key.SetValue("ConnectionInterfacePort", port.ToString());
            });

            var server = new Adder(new List<string>());
            server.Quicken();
            var proxy = new Adder(new List<string> { "127.0.0.1:" + port });
            Assert.Equal(5, proxy.RemoteAdd(2, 3));
            proxy.Standalone();
        }
    }
}
