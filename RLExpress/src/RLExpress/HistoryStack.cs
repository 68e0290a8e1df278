using System.Collections.Generic;


namespace RLExpress
{
    /// <summary>
    /// Implements an undo/redo stack for a file
    /// </summary>
    class HistoryStack
    {
        //  Construct the stacks
        private Stack<string>   m_Undo = new Stack<string>();
        private Stack<string>   m_Redo = new Stack<string>();

        public int  UndoCount
        {
            get
            {
                return m_Undo.Count;
            }
        }

        public int  RedoCount
        {
            get
            {
                return m_Redo.Count;
            }
        }

        /// <summary>
        /// A new distinct state discards all redo entries, since they branch from an older state.
        /// </summary>
        public void Push(string CurrentState)
        {
            bool    bPush = true;

            //  Prevent duplicates
            if (m_Undo.Count != 0)
            {
                // Comparing against the top only stops consecutive repeats; string == compares
                // contents, so an identical save is skipped and the redo history is kept.
                if (CurrentState == m_Undo.Peek())
                {
                    bPush = false;
                }
            }

            if (bPush)
            {
                //  Update the undo stack
                m_Undo.Push(CurrentState);

                //  Clear the redo stack
                m_Redo.Clear();
            }
        }


        public void Clear()
        {
            m_Undo.Clear();
            m_Redo.Clear();
        }

        /// <summary>
        /// With an empty undo stack this returns an empty string, yet CurrentState is still pushed
        /// onto the redo stack; callers should check UndoCount first.
        /// </summary>
        public string Undo(string CurrentState)
        {
            string retState = "";
            bool    bPush = true;

            //  Update the undo/redo stacks and return the previous item
            if (UndoCount > 0)
            {
                //  save the item to return
                retState = m_Undo.Pop();
            }

            //  Prevent duplicates
            if (m_Redo.Count != 0)
            {
                // Duplicate check only looks at the top of the redo stack, so the state may still
                // appear deeper in it.
                if (CurrentState == m_Redo.Peek())
                {
                    bPush = false;
                }
            }

            if (bPush)
            {
                //  push on the graphic onto the redo stack
                m_Redo.Push(CurrentState);
            }

            //  return the previous state
            return retState;
        }

        /// <summary>
        /// With an empty redo stack this returns an empty string, yet CurrentState is still pushed
        /// onto the undo stack; callers should check RedoCount first.
        /// </summary>
        public string Redo(string CurrentState)
        {
            string retState = "";
            bool    bPush = true;

            //  Update the undo/redo stacks and return the next item
            if (RedoCount > 0)
            {
                //  save the item to return
                retState = m_Redo.Pop();
            }

            //  Prevent duplicates
            if (m_Undo.Count != 0)
            {
                if (CurrentState == m_Undo.Peek())
                {
                    bPush = false;
                }
            }

            if (bPush)
            {
                //  push on the graphic onto the undo stack
                m_Undo.Push(CurrentState);
            }

            //  return the next state
            return retState;
            
        }
    }
}
