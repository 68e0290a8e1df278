/*
 * Reads small device templates from temporary files and checks what LogicTemplate takes from them.
 * A signal with an empty user name makes the constructor throw and makes the factory return null.
 */
using System.IO;
using Fenlelio.LogicTemplateFile;
using Xunit;

namespace Fenlelio.Tests
{
    public class LogicTemplateTests
    {
        static string Write(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void TemplateIsRead()
        {
            string path = Write(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><device>" +
                "<objects><logic name=\"timer\"><max>4</max></logic><logic name=\"and\"/></objects>" +
                "<limits><max-ops>200</max-ops></limits>" +
                "<signals>" +
                "<signal type=\"source\"><system>OUT1</system><user>Trip</user><group>Relays</group></signal>" +
                "<signal type=\"sink\"><system>IN1</system><user>Start</user></signal>" +
                "</signals></device>");

            LogicTemplate t = LogicTemplate.CreateIOTemplateOrNull(path);

            Assert.NotNull(t);
            Assert.Equal(4, t.MaxTimers);
            // No counter object is listed, so its maximum is marked undefined. Internals have no
            // limit in the file and read as -1.
            Assert.False(t.MaxCountersDefined);
            Assert.Equal(200, t.MaxOps);
            Assert.Equal(-1, t.MaxInternals);
            // TemplateIO lists IN1 before OUT1, the reverse of their order in the file.
            Assert.Equal(new[] { "IN1", "OUT1" }, System.Array.ConvertAll(t.TemplateIO, io => io.SystemName));
            Assert.Equal("Relays", t.TemplateIOSources[0].Groups[0]);
            Assert.Equal("Trip", LogicTemplate.GetUserNameFromTemplate(t, "OUT1", eIOTemplateIOType.Source));
            Assert.Equal("IN1", LogicTemplate.GetSystemNameFromTemplate(t, "Start", eIOTemplateIOType.Sink));
            // Start is a sink, not a source, so the lookup finds nothing and returns the given
            // name unchanged.
            Assert.Equal("Start", LogicTemplate.GetSystemNameFromTemplate(t, "Start", eIOTemplateIOType.Source));
        }

        [Fact]
        public void TemplateWithUnnamedSignalIsRefused()
        {
            string path = Write("<device><signals><signal type=\"sink\"><system>IN1</system><user/></signal></signals></device>");

            Assert.Throws<DeviceTemplateException>(() => new LogicTemplate(path));
            Assert.Null(LogicTemplate.CreateIOTemplateOrNull(path));
        }
    }
}
