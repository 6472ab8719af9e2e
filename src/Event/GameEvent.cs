/*
 * Carries one integer message code with two integer parameters, set only in the constructor.
 */
namespace Telbemex.Event
{
    public class GameEvent
    {
        /// <summary>
        /// Left unset by the constructor.
        /// </summary>
        public object m_objSrc;
        public object m_objDst;

        private int m_nMsg;
        private int m_lParam;
        private int m_wParam;

        public GameEvent(int nMsg, int lParam, int wParam)
        {
            m_nMsg = nMsg;
            m_lParam = lParam;
            m_wParam = wParam;
        }
    }
}
