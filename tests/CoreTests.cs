/*
 * Tests for the program's core code. A measurement list saved with SerializationHelper and loaded
 * again must keep its channels, values, viewing options and checksum, and a file edited after
 * saving must bring up exactly one message box. Further tests cover the settings file, unit
 * conversion, the channel filter, cursor analysis, SMP scaling and the string table. Each test
 * gets its own temporary folder, created in the constructor and deleted in Dispose. ShownDialogs
 * lets loading code that reports problems in modal windows run without blocking, by closing every
 * open form on a timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The core of the program: measurement files with their checksum, settings, units, the
    /// filter and the string table.
    /// </summary>
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test an empty folder
        /// that no other run shares.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "zenravex-core-" + Guid.NewGuid().ToString("N"));

        public CoreTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // The delete is recursive, so the files a test wrote go with the folder.
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Runs action and closes every window it shows (the program reports file errors in a
        /// MessageBox); returns the texts of the windows that were shown.
        /// </summary>
        private static List<string> ShownDialogs(Action action)
        {
            List<string> shown = new List<string>();
            // A Windows Forms timer ticks through the UI message loop, so it fires only while
            // action is pumping messages, for example inside a modal MessageBox. If action shows
            // nothing, Tick may never run and the list stays empty.
            using (Timer timer = new Timer())
            {
                // A dialog stays open for at most about one interval of 200 ms before a sweep
                // closes it.
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    // OpenForms is copied first because closing a form removes it from
                    // Application.OpenForms, which would break the running enumeration.
                    foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                    {
                        string text = form.Text;
                        // The caption comes first and each control's text follows after a "|", for
                        // example "Title|OK". This is why a StartsWith on the caption works.
                        foreach (Control control in form.Controls)
                            text += "|" + control.Text;
                        shown.Add(text);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            // The using block has disposed the timer by now, so no sweep can close a form after
            // action returns.
            return shown;
        }

        /// <summary>
        /// Builds one measurement with two channels, P1 and T1, of four values each at 100. The
        /// non-default time offset and cursor colour show whether viewing options survive a round
        /// trip.
        /// </summary>
        private static MeasurementList NewMeasurementList()
        {
            MeasurementList list = new MeasurementList();
            Measurement measurement = new Measurement();
            measurement.interval = 100;
            foreach (string name in new[] { "P1", "T1" })
            {
                Channel channel = new Channel();
                channel.name = name;
                channel.short_name = "A" + name;
                channel.unit = name == "P1" ? "bar" : "°C";
                channel.inputType = name == "P1" ? "IN1" : "IN1T";
                channel.interval = 100;
                channel.actValues.AddRange(new double[] { 1.5, 2.25, -3.125, 400 });
                measurement.channels.Add(channel);
            }
            measurement.channels[1].viewingOptions.timeOffset = TimeSpan.FromSeconds(2.5);
            list.viewingOptions.cursorProperties.color = System.Drawing.Color.FromArgb(255, 10, 20, 30);
            list.measurements.Add(measurement);
            return list;
        }

        [Fact]
        public void MeasurementListSavedAndLoadedKeepsChannelsValuesAndChecksum()
        {
            string file = Path.Combine(m_dir, "list.scem");
            MeasurementList list = NewMeasurementList();
            // Saving fills in list.cs, so the non-zero check below shows that the checksum is
            // computed on write.
            SerializationHelper.SerializeObject(list, file, true, false);
            Assert.NotEqual(0UL, list.cs);

            MeasurementList loaded = null;
            // The load runs inside ShownDialogs so that a checksum warning is captured instead of
            // blocking the test.
            List<string> dialogs = ShownDialogs(() => loaded = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), file, false, true, true));

            Assert.Empty(dialogs);
            Assert.Equal(list.cs, loaded.cs);
            Assert.Equal(2, loaded.measurements[0].channels.Count);
            Assert.Equal("T1", loaded.measurements[0].channels[1].name);
            Assert.Equal("°C", loaded.measurements[0].channels[1].unit);
            Assert.Equal(new double[] { 1.5, 2.25, -3.125, 400 }, loaded.measurements[0].channels[0].actValues);
            // Four samples at an interval of 100 span three intervals: 3 × 100 = 300.
            Assert.Equal(300UL, loaded.measurements[0].duration);
            Assert.Equal(TimeSpan.FromSeconds(2.5), loaded.measurements[0].channels[1].viewingOptions.timeOffset);
            // The colours are compared through ToArgb because Color equality also looks at the
            // colour's name and kind, which a loaded colour need not share with FromArgb.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 10, 20, 30).ToArgb(), loaded.viewingOptions.cursorProperties.color.ToArgb());
        }

        [Fact]
        public void ChangedFileIsDetectedByTheChecksum()
        {
            string file = Path.Combine(m_dir, "list.scem");
            SerializationHelper.SerializeObject(NewMeasurementList(), file, true, false);
            // Renaming one channel after saving keeps the XML readable but no longer matches the
            // stored checksum.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<name>T1</name>", "<name>T2</name>"));

            List<string> dialogs = ShownDialogs(() => SerializationHelper.DeserializeObject(typeof(MeasurementList), file, false, true, true));

            // The warning (KEY_ERROR_INVALID_CS) comes in a MessageBox titled with the program's name.
            Assert.Single(dialogs);
            Assert.StartsWith(StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"), dialogs[0]);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedAgain()
        {
            // set.xml is where BasicSettings keeps it; the machine's own file is put back afterwards.
            string file = BasicSettings.SettingsPath + "set.xml";
            // The machine's existing settings bytes are kept. If they are null, no file existed,
            // and the finally block deletes the one the test wrote.
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                BasicSettings settings = new BasicSettings();
                settings.onlineFilter = 1000;
                settings.ySkalMode = BasicSettings.YSkalMode.eMaxRangeSkal;
                settings.language = "LangResource_en.resx";
                BasicSettings.SerializeObject(settings);

                // getInstance reads it from SettingsPath + "\\" + "set.xml".
                BasicSettings loaded = BasicSettings.LoadSettingsFile(BasicSettings.SettingsPath + "\\" + "set.xml");

                Assert.Equal(1000, loaded.onlineFilter);
                Assert.Equal(BasicSettings.YSkalMode.eMaxRangeSkal, loaded.ySkalMode);
                Assert.Equal("LangResource_en.resx", loaded.language);
                // Online measurements keep their temporary files in the default measurement folder.
                Assert.True(Directory.Exists(loaded.measureDefaultDir));
            }
            finally
            {
                if (before != null)
                    File.WriteAllBytes(file, before);
                else
                    File.Delete(file);
            }
        }

        [Fact]
        public void UnitsAreConverted()
        {
            // 1 bar is about 14.50326 psi, checked to 6 decimals.
            Assert.Equal(14.50326, UnitConverter.convertValue(1, "bar", "psi"), 6);
            Assert.Equal(2, UnitConverter.convertValue(200, "kPa", "bar"), 9);
            // 100 °C gives 212 °F, which needs the 32-degree offset as well as the factor 1.8.
            Assert.Equal(212, UnitConverter.convertValue(100, "°C", "°F"), 9);
            Assert.Equal(273.15, UnitConverter.convertValue(0, "°C", "K"), 9);
            // The gpm factor 3.7855 appears again in the integral check further down.
            Assert.Equal(3.7855, UnitConverter.convertValue(1, "gpm", "l/min"), 9);
            // Different kinds of unit are not converted.
            Assert.Equal(5, UnitConverter.convertValue(5, "bar", "l/min"), 9);

            // A channel keeps a seven-character unit and converts from it.
            Channel channel = new Channel();
            channel.unit = "cm³/min";
            channel.interval = 100;
            channel.actValues.Add(500);
            Assert.Equal("cm³/min", channel.unit);
            // 500 cm³/min ÷ 1000 = 0.5 l/min.
            Assert.Equal(0.5, channel.GetValueAt(0, "l/min"), 9);
        }

        /// <summary>
        /// Builds 400 samples of 6, 4, 6, 4 … at 10 ms, which is a 100 Hz sample rate. The mean is
        /// 5, and the swing repeats every 20 ms, which is 50 Hz.
        /// </summary>
        private static Channel AlternatingChannel()
        {
            Channel channel = new Channel();
            channel.interval = 10;
            for (int i = 0; i < 400; i++)
                channel.actValues.Add(5 + (i % 2 == 0 ? 1 : -1));
            return channel;
        }

        [Fact]
        public void FilterSmoothsAndChecksItsFrequencies()
        {
            // 10 ms samples alternating around 5 (50 Hz): a 2 Hz low pass leaves the level, a
            // 1 Hz high pass removes it.
            Channel lowPass = AlternatingChannel();
            // Only the last 100 samples are checked, after the filter has settled from its start.
            Assert.True(Filter.filterChannel(Filter.Type.eTP, lowPass, 0, 2));
            Assert.True(lowPass.filtered);
            for (int i = 300; i < 400; i++)
                Assert.InRange(lowPass.actValues[i], 4.9, 5.1);

            Channel highPass = AlternatingChannel();
            Assert.True(Filter.filterChannel(Filter.Type.eHP, highPass, 1, 0));
            double mean = 0;
            for (int i = 300; i < 400; i++)
                mean += highPass.actValues[i] / 100;
            Assert.InRange(mean, -0.1, 0.1);

            // Above a quarter of the sample rate (25 Hz), or at 0 Hz, the channel is left as it is.
            Channel tooHigh = AlternatingChannel();
            Assert.False(Filter.filterChannel(Filter.Type.eTP, tooHigh, 0, 30));
            Assert.False(Filter.filterChannel(Filter.Type.eTP, tooHigh, 0, 0));
            // A fresh channel serves as the reference, showing that both rejected calls left every
            // value untouched.
            Assert.Equal(AlternatingChannel().actValues, tooHigh.actValues);
        }

        [Fact]
        public void AnalyseEvaluatesTheRangeBetweenTheCursors()
        {
            Channel channel = new Channel();
            // Five samples at an interval of 1000 are one second apart, so index n is n seconds.
            channel.interval = 1000;
            channel.unit = "bar";
            channel.viewingOptions.viwingType = ChannelViewingOptions.ViewingType.MIN_MAX;
            channel.actValues.AddRange(new double[] { 2, 4, 6, 8, 10 });
            channel.minValues.AddRange(new double[] { 1, 3, 5, 7, 9 });
            channel.maxValues.AddRange(new double[] { 3, 5, 7, 9, 11 });
            Analyse analyse = new Analyse();
            analyse.channels = new List<Channel> { channel };
            // The cursors are given in reverse order. The results below show that the range from 1
            // to 3 is evaluated either way.
            analyse.cursorA = 3;
            analyse.cursorB = 1;

            // Samples 1 s to 3 s: min from the min list, max from the max list.
            Assert.Equal(3, analyse.Evaluate(Analyse.Type.eMin, channel));
            Assert.Equal(9, analyse.Evaluate(Analyse.Type.eMax, channel));
            Assert.Equal(6, analyse.Evaluate(Analyse.Type.eMean, channel));
            Assert.Equal(2, analyse.Evaluate(Analyse.Type.eDelayTime, channel));
            Assert.Equal(2, analyse.Evaluate(Analyse.Type.eGradient, channel));

            // The integral follows the display unit: l/min shown in gpm is integrated per second.
            channel.unit = "l/min";
            string unit;
            // 18 is 4 + 6 + 8, each at one second, divided by the gpm factor 3.7855.
            Assert.Equal(18 / 3.7855, channel.getIntegrateValue(1, 3, out unit, "gpm"), 3);
            Assert.Equal("gpm " + StringLoader.getInstance().LoadString("KEY_UNIT_TIME_S"), unit);
        }

        [Fact]
        public void SmpScalingLeavesTheDigitalMinAndMaxAsStored()
        {
            // Digital min and max values are stored unscaled, act values scaled.
            Channel digital = new Channel();
            digital.inputType = "D-IN";
            digital.actValues.Add(20000);
            digital.minValues.Add(1);
            digital.maxValues.Add(1);
            // Only the act value changes, from 20000 to 10. The D-IN channel's min and max stay at
            // 1.
            digital.ScaleSMPValues(0, 10);
            Assert.Equal(10, digital.actValues[0]);
            Assert.Equal(1, digital.minValues[0]);
            Assert.Equal(1, digital.maxValues[0]);
        }

        [Fact]
        public void StringLoaderGivesTheTableTextOrTheKey()
        {
            StringLoader loader = StringLoader.getInstance();
            Assert.Equal("ZenraVex", loader.LoadString("KEY_APPLICATION_TITLE"));
            Assert.Equal("Measurement {0} cannot be loaded.", loader.LoadString("KEY_ERROR_LOAD_MEASUREMENT"));
            // Enum texts are looked up by the member's name.
            Assert.Equal("External", loader.LoadEnumString(ProjectProperties.RecMode.EXTERNAL.ToString()));
            // A key missing from the table comes back unchanged, short keys such as "A1" included.
            Assert.Equal("KEY_NOT_IN_THE_TABLE", loader.LoadString("KEY_NOT_IN_THE_TABLE"));
            Assert.Equal("A1", loader.LoadString("A1"));
        }
    }
}
