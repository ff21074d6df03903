using System;
using CommonTools;
using Cyleno.Common.UI.Controls.Scheduler;
using Xunit;

namespace Cyleno.Tests
{
    public class CommonToolsTests
    {
        [Fact]
        public void CommandLineBuildsVcbAndAgentForms()
        {
            // As CSourceVcb builds it: the masked password is logged, then replaced in place.
            CommandLine vcb = new CommandLine();
            vcb.AddParam("-h", "esx1", 902);
            vcb.AddParam("-p", "******");
            vcb.AddParam("-r", "\"/backup dir\"");
            Assert.Equal("-h esx1:902 -p ****** -r \"/backup dir\"", vcb.Build(" ", " ", ":"));
            vcb.AddParam("-p", "secret");
            Assert.Equal("-h esx1:902 -p secret -r \"/backup dir\"", vcb.Build(" ", " ", ":"));

            // As the agent factories build it; empty advanced options are left out.
            CommandLine agent = new CommandLine();
            agent.AddParam("sudo");
            agent.AddParam("/opt/agent");
            agent.AddParam("-s", 2500, 2510);
            agent.AddParam("-u", "user");
            agent.AddParam("");
            Assert.Equal("sudo /opt/agent -s2500-2510 -uuser", agent.Build());
        }

        [Fact]
        public void CommandLineSplitsProgramFromArguments()
        {
            string file, args;
            CommandLine.Split("  \"C:\\Program Files\\post.cmd\" -a  \"b c\" ", out file, out args);
            Assert.Equal("C:\\Program Files\\post.cmd", file);
            Assert.Equal("-a  \"b c\"", args);

            CommandLine.Split("/usr/bin/notify", out file, out args);
            Assert.Equal("/usr/bin/notify", file);
            Assert.Equal("", args);
        }

        [Fact]
        public void ProtectedStorageRoundTripsAndUnreadableGivesEmpty()
        {
            string stored = ProtectedStorage.PutLocalString("p@ss word");
            Assert.NotEqual("p@ss word", stored);
            Assert.Equal("p@ss word", ProtectedStorage.GetLocalString(stored));
            Assert.Equal("", ProtectedStorage.GetLocalStringNoThrow(""));
            Assert.Equal("", ProtectedStorage.GetLocalStringNoThrow("bm90IHByb3RlY3RlZA=="));
        }

        [Fact]
        public void ScheduleCheckOccurrenceMatchesDayAndHourAfterSerialization()
        {
            ScheduleInfo grid = new ScheduleInfo();
            grid.SetIdOfCell(10, DayOfWeek.Monday, new CellType(1, "Allowed"));
            grid.SetIdOfCell(23, DayOfWeek.Sunday, new CellType(2, "Denied"));
            ScheduleInfo info = ScheduleInfo.Deserialize(ScheduleInfo.Serialize(grid));

            DateTime monday = new DateTime(2024, 1, 1, 10, 30, 0);
            Assert.True(info.CheckOccurrence(monday, 1));
            Assert.False(info.CheckOccurrence(monday.AddHours(1), 1));
            Assert.True(info.CheckOccurrence(monday.AddHours(1), 0));
            Assert.False(info.CheckOccurrence(monday.AddDays(1), 1));
            Assert.True(info.CheckOccurrence(new DateTime(2024, 1, 7, 23, 59, 0), 2));
        }
    }
}
