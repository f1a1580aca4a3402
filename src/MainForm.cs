/*
 * Runs a firmware update over a serial port in two stages, both driven by one button. The first
 * click opens the chosen port at 115200 baud, 8 data bits, no parity and one stop bit. It waits
 * 1.5 s, counts the lines of the embedded firmware text and asks the device for its version; a
 * version reply relabels the button "Continue". The second click sends an update packet, closes
 * the port, waits 15 s and then until a port is listed, reopens the same port name, waits 1 s and
 * sends the erase command. After that, each device reply makes SendNextHex send one more line, and
 * when the lines run out it sends the finish packet and ends the process.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bootloader.Properties;
using System.IO;
using System.Threading;
using System.IO.Ports;


namespace Bootloader
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The firmware line last read from s_Stream, reused by the line-counting loops and
        /// SendNextHex.
        /// </summary>
        private string s_HexString;
        /// <summary>
        /// The number of lines in the firmware text, which is used as the progress bar maximum so
        /// that each line sent moves it one step.
        /// </summary>
        private int s_HexTotalLines;

        private string s_AppDir;

        private uint BBAddr;

        /// <summary>
        /// The port name used in the first stage, so the second stage reopens the same name after
        /// the port was closed.
        /// </summary>
        private string s_ComName;
        /// <summary>
        /// Reader over the embedded firmware text, shared by the counting loops and SendNextHex.
        /// Its position marks the next line to send, so every count is followed by a rewind to the
        /// start.
        /// </summary>
        private StreamReader s_Stream;

        private byte[] hexEmbedded;
        private MemoryStream stream;

        private System.IO.Ports.SerialPort s_Port = new System.IO.Ports.SerialPort();

        /// <summary>
        /// The first bytes of a reply that came without the rest, kept until the rest arrives.
        /// </summary>
        private byte[] rxPart = new byte[0];

        /// <summary>
        /// Counts 30 s from the erase, and again from each line sent; progTimer_Tick shows the
        /// failure.
        /// </summary>
        private System.Windows.Forms.Timer progTimer = new System.Windows.Forms.Timer();
        
        /// <summary>
        /// Each flag ends one of the DoEvents wait loops. waitingForTick is cleared by a Forms timer
        /// on the UI thread, and waitingForElapsed by a System.Timers timer on a pool thread.
        /// </summary>
        private bool waitingForTick = true;
        private bool waitingForElapsed = true;

        public MainForm()
        {
            InitializeComponent();
            // The firmware is taken from the resources as bytes and read back as text lines
            // through the memory stream below.
            hexEmbedded = Resources.HitUSB;
            stream = new MemoryStream(hexEmbedded);
            s_Stream = new StreamReader(stream);

            // Binding the port names makes the list show the first one, so Text is empty only when
            // no port exists, and then the update button stays disabled.
            cb_PortSelected.DataSource = SerialPort.GetPortNames();
            if (cb_PortSelected.Text != "")
            {
                s_Port.PortName = cb_PortSelected.Text;
                btn_portOpen.Enabled = true;
            }
            else
            {
                btn_portOpen.Enabled = false;
                label_Status.ForeColor = Color.Red;
                label_Status.Text = "Warning! \nNo connection is detected!\nPlease exit and \nmake sure the controller is connected!";
                btn_Exit.Enabled = true;
            }
        }

        private void s_Port_ErrorReceived(Object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
        {

            // Any port error event shows the event arguments and ends the application.
            MessageBox.Show(e.ToString());
            Application.Exit();
        }
        /// <summary>
        /// DataReceived fires on a worker thread. BeginInvoke runs the handler on the UI thread so
        /// it can touch the controls, and does not wait for it, as Close on the UI thread waits
        /// for this thread.
        /// </summary>
        private void s_Port_DataReceived(Object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            this.BeginInvoke(new EventHandler(ComPortDataReceive));
        }

        /// <summary>
        /// Reads all pending bytes and dispatches on the first bytes. 0x00 or 0x01 0x04 asks for
        /// the next firmware line, 0x21 0x03 starts the erase, and 0x63 0x21 with byte 3 equal to 1
        /// is a version reply. A reply split across two events is put together before it is read.
        /// </summary>
        private void ComPortDataReceive(object sender, EventArgs e)
        {
            // The port can be closed by the time this runs, because BeginInvoke queues it, so a
            // closed port counts as nothing to read.
            int BytesInQue = s_Port.IsOpen ? s_Port.BytesToRead : 0;
            if (BytesInQue > 0)
            {
                byte[] rx = new byte[rxPart.Length + BytesInQue];
                rxPart.CopyTo(rx, 0);
                s_Port.Read(rx, rxPart.Length, BytesInQue);
                // The length a reply needs depends on its first byte: 0x63 needs 4 bytes, 0x01 or
                // 0x21 needs 2, and anything else needs 1. For example, 0x63 0x21 arriving alone
                // is kept in rxPart, and when 0x6B 0x01 arrives later the 4 bytes are dispatched
                // together.
                rxPart = rx.Length < (rx[0] == 0x63 ? 4 : rx[0] == 0x01 || rx[0] == 0x21 ? 2 : 1) ? rx : new byte[0];
                if (rxPart.Length > 0)
                    return;

                if (rx[0] == 0x00)
                {
                    SendNextHex();
                }

                else if (rx[0] == 0x01 && rx[1] == 0x04)
                {
                    btn_Exit.Enabled = false;
                    SendNextHex();
                }
                else if (rx[0] == 0x21 && rx[1] == 0x03)
                {
                    btn_Exit.Enabled = false;
                    sendErasePacket();
                }
                else if ((rx[0] == 0x63 && rx[1] == 0x21) && rx[3] == 0x01)
                {

                    // Byte 2 is the version times 100; for example, 107 shows as 1.07.
                    label_Status.Text = "eLink is in normal operation. \nCurrent version:" + rx[2] / 100.0 + "\n\nContinue update?";
                    btn_portOpen.Text = "Continue";
                    btn_portOpen.Enabled = true;
                }

                else
                {
                    // Reached by any other first byte, and by a full-length reply whose later
                    // bytes do not match, such as 0x01 followed by anything but 0x04.
                    label_Status.Text = "Uncorrect device! Please exit!";
                    btn_Exit.Enabled = true;
                }
            }
        }

        private void btn_Exit_Click(object sender, EventArgs e)
        {
            Dispose();
            Close();
            // Ends the process, whatever state the port and the update are in.
            Environment.Exit(0);
        }
        
        private void SendNextHex()
        {
            byte[] packet = new byte[100];

            if ((s_HexString = s_Stream.ReadLine()) != null)
            {
				// Checks the text first so that the label is set only once, on the first line
				// sent.
				if (label_Status.Text != "Programming...") 
                {	
                    label_Status.ForeColor = Color.Red;
					label_Status.Text = "Programming...";
				}

                // Stop then Start resets the 30 s countdown, but only while it is running, so once
                // progTimer_Tick has stopped it, later lines do not restart it.
                if (progTimer.Enabled)
                {
                    progTimer.Stop();
                    progTimer.Start();
                }
                // The maximum was set to the line count, so the bar is full when the last line
                // goes out.
                progressBarBootload.Value += 1;
                // The line is turned into a packet by the packet builder, and only pktLength bytes
                // of it are written.
                packet = hornbydcc.Bootloader.GetHexDataPacket(s_HexString);
                try
                {
                    s_Port.Write(packet, 0, (int)hornbydcc.Bootloader.pktLength);
                }
                catch
                {
                    MessageBox.Show("Error in open the Port!", "IOException", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    label_Status.ForeColor = Color.Red;
					label_Status.Text = "Erase/Programming Fail! \nPlease exit!";
                    btn_Exit.Enabled = true;
                }

            }
            else
            {

                label_Status.Text = "Program Completed";
                btn_Exit.Text = "Completed";
                btn_Exit.Enabled = true;
                // The end of the stream was reached, so rewinding the underlying stream makes the
                // reader start again at the first line.
                s_Stream.BaseStream.Position = 0;
                packet = hornbydcc.Bootloader.GetHexFinishPacket();
                s_Port.Write(packet, 0, (int)hornbydcc.Bootloader.pktLength);
                // The process ends right after the finish packet is written.
                Environment.Exit(0);

            }
        }


        private void btn_portOpen_Click(object sender, EventArgs e)
        {

            btn_portOpen.Enabled = false;

            byte[] packet = new byte[100];
            // The button text doubles as the stage: "Update Proceed" means the first stage, and
            // any other text, which is "Continue" after a version reply, means the second.
            if (btn_portOpen.Text == "Update Proceed")
            {

            btn_portOpen.Enabled = false;

                if (cb_PortSelected.Items.Count == 0)
                {
                    label_Status.ForeColor = Color.Red;
                    label_Status.Text = "No connection is detected!\nPlease Exit!";
                    btn_Exit.Enabled = true;
                }
                else
                {
                    s_Port.PortName = cb_PortSelected.Text;
                    s_ComName = s_Port.PortName;
                    // The handlers are added only here, in the first stage, and stay attached for
                    // the second stage.
                    s_Port.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(s_Port_DataReceived);
                    s_Port.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(s_Port_ErrorReceived);
                    s_Port.BaudRate = 115200;
                    s_Port.DataBits = 8;
                    s_Port.Parity = System.IO.Ports.Parity.None;
                    s_Port.StopBits = System.IO.Ports.StopBits.One;
                    try
                    {
                        s_Port.Open();
                    }
                    catch
                    {
                        MessageBox.Show("Error in open the Port!", "IOException", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Dispose();
                        Close();
                        Environment.Exit(0);
                    }
                    gpBox_ComPort.Enabled = false;

                    // This Forms timer ticks on the UI thread after 1.5 s, and t_Tick clears
                    // waitingForTick to end the loop below.
                    System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();
                    myTimer.Interval = 1500;
                    myTimer.Tick += new EventHandler(t_Tick);
                    myTimer.Start();

                    // DoEvents keeps the form and its timers running while this click handler
                    // waits. Errors raised by the handlers it runs are swallowed so that the wait
                    // goes on.
                    while (waitingForTick)
                    {
                        try
                        {
                            Application.DoEvents();
                        }
                        catch { }
                    }

                    //---------------------------------------------------------------------Find the total number of lines
                    s_HexTotalLines = 0;
                    // Reads the whole firmware once to find the line count, which leaves the
                    // reader at the end and needs the rewind below.
                    while ((s_HexString = s_Stream.ReadLine()) != null)
                    {
                        s_HexTotalLines++;
                    }

                    s_Stream.BaseStream.Position = 0;

                    btn_portOpen.Enabled = false;
                    progressBarBootload.Value = 0;
                    progressBarBootload.Maximum = s_HexTotalLines;
                    // Asks the device for its version; the reply is handled in ComPortDataReceive.
                    packet = XpressNet.GetXnetFwVerPkt();
                    s_Port.Write(packet, 0, (int)XpressNet.pktLength);
                }
            }
            else
            {
            btn_portOpen.Text = "Update Proceed";

            btn_portOpen.Enabled = false;

            // The update packet is written before the port is closed; the port is then reopened
            // only after the waits below.
            packet = XpressNet.GetXnetDevUpdatePkt();
            s_Port.Write(packet, 0, (int)XpressNet.pktLength);

            if (s_Port.IsOpen)
            {
                try
                {
                    s_Port.Close();
                }
                catch { MessageBox.Show("Error in closing the Port!", "IOException", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            label_Status.Text = "Update continue...";
            // Set before the timer starts, because waitTimer_Elapsed clears it on a pool thread.
            waitingForElapsed = true;
            // The System.Timers timer fires once on a pool thread after 15 s; AutoReset false
            // stops it from repeating.
            System.Timers.Timer myTimer1 = new System.Timers.Timer(15000);
            myTimer1.Elapsed += new System.Timers.ElapsedEventHandler(waitTimer_Elapsed);
            myTimer1.AutoReset = false;
            myTimer1.Enabled = true;
            myTimer1.Start();

            while (waitingForElapsed)
            {
                try
                {
                    Application.DoEvents();
                }
                catch { }
            }
            cb_PortSelected.DataSource = SerialPort.GetPortNames();

            // Keeps reading the port list until at least one name appears, pumping UI events
            // between tries.
            while (cb_PortSelected.Text == "")
            {
                try
                {
                    cb_PortSelected.DataSource = SerialPort.GetPortNames();
                    Application.DoEvents();
                }
                catch { }
            }

            s_Port.PortName = cb_PortSelected.Text;

            // This overwrites the name picked from the list just above, so the port is always
            // reopened under the first-stage name.
            s_Port.PortName = s_ComName;
            // The handlers added in the first stage stay on the port, so each event is handled once.
            s_Port.BaudRate = 115200;
            s_Port.DataBits = 8;
            s_Port.Parity = System.IO.Ports.Parity.None;
            s_Port.StopBits = System.IO.Ports.StopBits.One;
            try
            {
                s_Port.Open();
            }
            catch
            {
                MessageBox.Show("Error in open the Port!", "IOException", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Dispose();
                // On failure this returns without sending the erase command.
                return;
            }
            gpBox_ComPort.Enabled = false;

            //---------------------------------------------------------------------Find the total number of lines
            s_HexTotalLines = 0;
            // The lines are counted again and the reader rewound, so sending starts at the first
            // line.
            while ((s_HexString = s_Stream.ReadLine()) != null)
            {
                s_HexTotalLines++;
            }

            s_Stream.BaseStream.Position = 0;

            btn_portOpen.Enabled = false;
            progressBarBootload.Value = 0;
            progressBarBootload.Maximum = s_HexTotalLines;

            waitingForElapsed = true;
            // A 1 s pause between opening the port and sending the erase command.
            System.Timers.Timer myTimer2 = new System.Timers.Timer(1000);
            myTimer2.Elapsed += new System.Timers.ElapsedEventHandler(waitTimer_Elapsed);
            myTimer2.AutoReset = false;
            myTimer2.Enabled = true;
            myTimer2.Start();

            while (waitingForElapsed)
            {
                try
                {
                    Application.DoEvents();
                }
                catch { }
            }
            // The erase starts the line-by-line exchange; from here on, the replies drive
            // SendNextHex.
            sendErasePacket();

            }

        }

        private void t_Tick(object sender, EventArgs e)
        {
            // Only the first tick matters, since the flag is never set back to true.
            waitingForTick = false;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Ends the message loop when the window closes.
            Application.Exit();
        }

        private void btn_PortsUpdate_Click(object sender, EventArgs e)
        {
            // Lets the user pick up a port attached after start-up.
            cb_PortSelected.DataSource = SerialPort.GetPortNames();
        }


        /// <summary>
        /// Sends the erase command and starts the 30 s Forms timer, which each line sent starts
        /// again. When it elapses, progTimer_Tick shows the failure text.
        /// </summary>
        private void sendErasePacket()
        {
			label_Status.ForeColor = Color.Red;
			label_Status.Text = "Erasing memory...";
            byte[] packet = new byte[100];
            // The erase packet comes from the same packet builder as the line packets, with its
            // length in pktLength.
            packet = hornbydcc.Bootloader.GetHexErasePacket();
            s_Port.Write(packet, 0, (int)hornbydcc.Bootloader.pktLength);
            // 30000 ms, meaning 30 s without a line being sent is treated as a failure.
            progTimer.Interval = 30000;
            progTimer.Tick += new EventHandler(progTimer_Tick);
            progTimer.Start();
        }

        private void progTimer_Tick(object sender, EventArgs e)
        {
            // Stopped so that the failure is shown once, which also stops SendNextHex from
            // restarting it.
            progTimer.Stop();
            label_Status.ForeColor = Color.Red;
            label_Status.Text = "Erase/Programming Fail! \nPlease exit!";
            btn_Exit.Enabled = true;
        }

        public void waitTimer_Elapsed(Object source, System.Timers.ElapsedEventArgs e)
        {
            
            waitingForElapsed = false;
        }

        /// <summary>
        /// Wired to Load by the designer code, and does nothing.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {

        }

    }
}
