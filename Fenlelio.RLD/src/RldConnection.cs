namespace Fenlelio.RLD
{
    /// <summary>
    /// Represents a connection in a Brarivik Diagram
    /// </summary>
    public class RldConnection
    {
        /// <summary>
        /// Marks a wire that has no extended point. It must stay outside the range of real point
        /// numbers, because SaveString uses it to leave the fifth field out.
        /// </summary>
        const int NoExtendedPoint = -1;

        private int m_PrimaryObjectNumber;

        /// <summary>
        /// Gets or sets the object number that the connection's primary connecting point is connected to.
        /// </summary>
        /// <remarks>This is the object number within the target diagram</remarks>
        public int PrimaryObjectNumber
        {
            get { return m_PrimaryObjectNumber; }
            set { m_PrimaryObjectNumber = value; }
        }

        private int m_SecondaryObjectNumber;

        /// <summary>
        /// Gets or sets the object number that the connection's secondary connecting point is connected to.
        /// </summary>
        /// <remarks>This is the object number within the target diagram</remarks>
        public int SecondaryObjectNumber
        {
            get { return m_SecondaryObjectNumber; }
            set { m_SecondaryObjectNumber = value; }
        }


        private int m_ConnectionPointNumber;

        /// <summary>
        /// Gets or sets the number of the connection point on the primary object that this connection is attached to.
        /// </summary>
        public int ConnectionPointNumber
        {
            get { return m_ConnectionPointNumber; }
            set { m_ConnectionPointNumber = value; }
        }

        private int m_ConnectionNumber;

        /// <summary>
        /// Gets or sets the connection number of this connection relative to other connections in the diagram.
        /// </summary>
        public int ConnectionNumber
        {
            get { return m_ConnectionNumber; }
            set { m_ConnectionNumber = value; }
        }

        private int m_FirstExtendedPoint;

        /// <summary>
        /// Gets or sets the extended point where this connection departs from the secondary object towards the primary object.
        /// </summary>
        public int FirstExtendedPoint
        {
            get { return this.m_FirstExtendedPoint; }
            set { m_FirstExtendedPoint = value; }
        }

        /// <summary>
        /// Gets the string that represents this object in RLD file format
        /// </summary>
        public string SaveString
        {
            get
            {
                // The two formats mirror what the parser accepts: either three numbers, or three
                // numbers followed by an extended point. For example, wire 5 from object 2 to
                // object 7 at point 1 is written as "[LS5]2 7 1[LE]".
                if (this.FirstExtendedPoint != NoExtendedPoint)
                {
                    return string.Format("[LS{0}]{1} {2} {3} {4}[LE]", this.ConnectionNumber, this.PrimaryObjectNumber, this.SecondaryObjectNumber, this.ConnectionPointNumber, this.FirstExtendedPoint);
                }
                else
                {
                    return string.Format("[LS{0}]{1} {2} {3}[LE]", this.ConnectionNumber, this.PrimaryObjectNumber, this.SecondaryObjectNumber, this.ConnectionPointNumber);
                }
            }
        }

        /// <summary>
        /// Using this overload means the saved line will have no extended-point field.
        /// </summary>
        public RldConnection(int PrimaryNumber, int SecondaryNumber, int ConnectionPoint, int ConnectionNumber) : 
            this(PrimaryNumber, SecondaryNumber, ConnectionPoint, ConnectionNumber, NoExtendedPoint) { }

        /// <summary>
        /// Creates a new instance of the Connection object given the specified values 
        /// </summary>
        /// <param name="PrimaryNumber">Designates the primary object that this connection is connected to.</param>
        /// <param name="SecondaryNumber">Designates the secondary object that this connection is connected to.</param>
        /// <param name="ConnectionPoint">The connection point on the primary object that this connection is connected to.</param>
        /// <param name="ConnectionNumber">The connection number of this connection</param>
        public RldConnection(int PrimaryNumber, int SecondaryNumber, int ConnectionPoint, int ConnectionNumber, int FirstExtendedPoint)
        {
            this.m_PrimaryObjectNumber = PrimaryNumber;
            this.m_SecondaryObjectNumber = SecondaryNumber;
            this.m_ConnectionPointNumber = ConnectionPoint;
            this.m_ConnectionNumber = ConnectionNumber;
            this.m_FirstExtendedPoint = FirstExtendedPoint;
        }
    }
}
