/*
 * Immutable record of one test point: the data point it targets by index and name, a link count, a
 * location, a boolean handle, an active flag and a test value.
 */
namespace Fenlelio.Comms {
    public class RdlTestPoint {
        public int TestPointIndex { get; private set; }

        public int DataPointIndex { get; private set; }

        public string DataPointName { get; private set; }

        public uint NumberOfLinks { get; private set; }

        public string OriginalLocation { get; private set; }

        public uint BooleanHandle { get; private set; }

        public bool Active { get; private set; }

        public string TestValue { get; private set; }

        /// <summary>
        /// Stores each argument as given with no checks, so null strings stay null.
        /// </summary>
        public RdlTestPoint(int testPointIndex, int dataPointIndex, string dataPointName, uint numLinks, string originalLocation, uint boolHandle, bool active, string testValue) {
            this.TestPointIndex = testPointIndex;
            this.DataPointIndex = dataPointIndex;
            this.DataPointName = dataPointName;
            this.NumberOfLinks = numLinks;
            this.OriginalLocation = originalLocation;
            this.BooleanHandle = boolHandle;
            this.Active = active;
            this.TestValue = testValue;
        }
    }
}
