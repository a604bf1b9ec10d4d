using System;
using System.Diagnostics;
using System.Windows.Forms;

using Setup.UI;
using Fenlenor.QCenter;

namespace Setup.Controllers
{
    /// <summary>
    /// Keeps the setup from going on while a process of the given name runs: shows the close form
    /// until no instance is left, whether "Close For Me" closed them or the user did.
    /// </summary>
    public class CloseProcessControl
    {
        String m_ProcessName;
        CloseProcessForm m_Form;
        bool m_Aborted;

        public CloseProcessControl(String processName)
        {
            m_ProcessName = processName;
        }

        public String ProcessName
        {
            get { return m_ProcessName; }
        }

        public int NumberOfInstances
        {
            get { return Process.GetProcessesByName(m_ProcessName).Length; }
        }

        /// <summary>
        /// Returns at once when no instance runs; otherwise shows the close form until none is
        /// left. False when the user chose to leave the setup.
        /// </summary>
        public bool WaitForClose()
        {
            if (NumberOfInstances == 0)
            {
                return true;
            }
            Logger.Log(this, "Waiting for " + m_ProcessName + " to close");
            m_Form = new CloseProcessForm(this);
            Timer timer = new Timer();
            timer.Interval = 500;
            timer.Tick += delegate
            {
                if (NumberOfInstances == 0)
                {
                    m_Form.Close();
                }
            };
            timer.Start();
            m_Form.ShowDialog();
            timer.Dispose();
            return !m_Aborted;
        }

        /// <summary>
        /// Asks each instance to close, so that Maya asks to save its scene.
        /// </summary>
        public void CloseAll()
        {
            foreach (Process process in Process.GetProcessesByName(m_ProcessName))
            {
                Logger.Log(this, "Closing " + m_ProcessName + " " + process.Id);
                process.CloseMainWindow();
            }
        }

        public void Abort()
        {
            Logger.Log(this, "Setup aborted while " + m_ProcessName + " runs");
            m_Aborted = true;
            m_Form.Close();
            Application.Exit();
        }
    }
}
