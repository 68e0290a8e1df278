/*
 * Round-trips an RLD diagram through its text form. The test builds a file in memory with title,
 * page count, one revision, three objects and two connections, and serialises it with SaveString.
 * It then parses that text with the RldFile string constructor and checks that the reparsed file
 * serialises to the same text and keeps each value that was set.
 */
using System;
using Fenlelio.RLD;
using Xunit;

namespace Fenlelio.Tests
{
    public class RldTests
    {
        [Fact]
        public void DiagramWrittenIsReadBackByParser()
        {
            // The default constructor gives an empty file; properties, objects and connections are
            // filled in afterwards.
            RldFile file = new RldFile();
            file.Properties.Title = "Trip logic";
            file.Properties.PagesAcross = 2;
            file.Properties.RevisionHistory.Revisions.Add(new RldRevisionEntry("A", "me", new DateTime(2009, 3, 5), "first"));

            // The last two arguments come back as X and Y, 10 and 20, in the asserts below.
            RldObject input = new RldObject(1, eBrariVikObjectType.Input, 0, 10, 20);
            input.External = true;
            input.SettingName = "Input 1";
            // This constructor takes a name rather than a position, and that name is read back as
            // BrariVikName.
            RldObject gate = new RldObject(2, eBrariVikObjectType.And, "UserLogic_And0");
            gate.NumberOfInputs = 3;
            RldObject timer = new RldObject(3, eBrariVikObjectType.PDTimer, 0, 40, 50);
            timer.TimerPickupTime = 100;
            timer.TimerPickupDescription = "T_PU";
            timer.TimerUseExtendedTimers = true;
            file.Add(input);
            file.Add(gate);
            file.Add(timer);
            // The four-argument connection reads back with FirstExtendedPoint -1, and the
            // five-argument one with 4, its fifth argument.
            file.Add(new RldConnection(2, 1, 0, 1));
            file.Add(new RldConnection(3, 2, 1, 2, 4));

            RldFile read = new RldFile(file.SaveString);

            // Comparing the two save strings catches any value that is written but not parsed, or
            // parsed into a different value.
            Assert.Equal(file.SaveString, read.SaveString);
            Assert.Equal("Trip logic", read.Properties.Title);
            Assert.Equal(2, read.Properties.PagesAcross);
            Assert.Equal(new DateTime(2009, 3, 5), read.Properties.RevisionHistory.Revisions[0].Date);
            Assert.Equal(3, read.Objects.Length);
            // Objects are read back in the order they were added, so index 0 is the input, 1 the
            // gate and 2 the timer.
            Assert.True(read.Objects[0].External);
            Assert.Equal("Input 1", read.Objects[0].SettingName);
            Assert.Equal(10, read.Objects[0].X);
            Assert.Equal(20, read.Objects[0].Y);
            Assert.Equal("UserLogic_And0", read.Objects[1].BrariVikName);
            Assert.Equal(3, read.Objects[1].NumberOfInputs);
            Assert.Equal(eBrariVikObjectType.PDTimer, read.Objects[2].ObjectType);
            Assert.Equal(100, read.Objects[2].TimerPickupTime);
            Assert.True(read.Objects[2].TimerUseExtendedTimers);
            Assert.Equal(2, read.Connections.Length);
            Assert.Equal(1, read.Connections[0].SecondaryObjectNumber);
            Assert.Equal(-1, read.Connections[0].FirstExtendedPoint);
            Assert.Equal(4, read.Connections[1].FirstExtendedPoint);
        }
    }
}
