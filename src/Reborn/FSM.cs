namespace Reborn
{
    /// <summary>
    /// A state machine that is in one state at a time. States are compared by reference.
    /// </summary>
    public class FSM
    {
        /// <summary>
        /// One state of the machine.
        /// </summary>
        public class FSMState
        {
            public string name;

            public FSMState(string _name)
            {
                name = _name;
            }
        }

        private FSMState currentState;

        public FSMState GetCurrentState()
        {
            return currentState;
        }

        public void ChangeState(FSMState _state)
        {
            currentState = _state;
        }
    }
}
