/*
 * Polls the chips once a second on its own thread, sending a home-key query to each and raising
 * OnHomebuttonEvent with the chip index when a reply reports a press or a caller has forced one
 * through ChangeBtnStatus. Init creates the chip and restarts the thread. Start and Stop only flip
 * the state the loop checks, so polling pauses without ending the thread. Close stops the thread
 * and releases the chip. The thread holds FirmwareUpdatorMutex for its whole life. GetMonitorModel
 * sends a one-off query on the caller's thread.
 */
namespace MonitorMicroKeyDetector {
    using FWUpdaterDll;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public class ButtonDetecter {
        private CommandProtocol BtnComd;
        private CommandProtocol BtnComd1;
        public event dlg_homebtn OnHomebuttonEvent;
        private Thread trdDetecter;
        private bool IsTrdRunning;
        /// <summary>
        /// Starts at Idle, the enum's default value, so no chip is polled after Init until Start is
        /// called.
        /// </summary>
        private State CurState;
        private IChip ChipSDK;
        private int MonitorIndex;
        private object indexLockobj = new object();
        private object btnLockObj = new object();
        private bool btnStatus;

        public ButtonDetecter() {
            // Built once and reused by every poll; its command bytes are rebuilt for each chip.
            this.BtnComd = new CommandProtocol(Items.Misc, MiscFunctions.HomeKeyEvent);
        }

        public void Init() 
        {
            this.MonitorIndex = 0;
            // A chip from an earlier Init is released before the new one replaces it.
            Close();
            this.ChipSDK = ChipUtiilty.CreateChipInstance();
            // If the chip could not be created or did not initialise, no polling thread is
            // started.
            if (this.ChipSDK == null || !this.ChipSDK.InitStatus)
            {
                return;
            }
            StopDetecter();
            StartDetecter();
        }

        private void ClearBtnStatus() {
            lock (btnLockObj) {
                btnStatus = false;
            }
        }

        public void ChangeBtnStatus (bool status) {
            lock (btnLockObj) {
                btnStatus = status;
            }
        }

        public void ChangeIndex(int index) {
            lock(indexLockobj) {
                MonitorIndex = index;
            }
        }

        public int GetMonitorModel(int cardIndex) 
        {            
            if (this.ChipSDK != null)
            {                
                CommandProtocol cmd = new CommandProtocol(Items.Misc, MiscFunctions.GetCurrendModeIndex);
                cmd.RW_Direction = CommandProtocol.RW_DirectionValue.Reply;
                cmd.CreateCommandBytes(chip.Nuvoton);                
                byte[] resultBuffer = this.ChipSDK.GetCMD(cardIndex, cmd.CommandBytes);
                string modelNumber = resultBuffer[9].ToString();
                
                // The reply byte is turned into a decimal string and parsed back, then reduced by
                // 48; a byte of 51 yields 3.
                return (byte)(Convert.ToByte(modelNumber)-48);
            }
            return 0;  
        }
        public void Start()
        {
            ChangeState(State.Normal);
        }

        public void Stop()
        {
            ChangeState(State.Idle);
        }

        public void Close()
        {
            StopDetecter();
            ChipSDK?.Release();
            ChipSDK = null;
        }        

        private void ChangeState(State state)
        {
            if (state == CurState)
            {
                return;
            }
            this.CurState = state;
        }

        private bool IsPaused()
        {
            if (this.CurState == State.Idle)
            {
                return true;
            }
            return false;
        }

        private void StartDetecter()
        {
            this.IsTrdRunning = true;
            this.trdDetecter = new Thread(new ParameterizedThreadStart(this.TrdDetecterFunc));
            // As a foreground thread it keeps the process alive until Close ends it; Stop only
            // pauses it.
            this.trdDetecter.IsBackground = false;
            this.trdDetecter.Start();
        }

        private void StopDetecter()
        {
            // Clearing the flag ends the loop at its next check, and Abort ends a thread that is
            // sleeping or waiting on a chip.
            this.IsTrdRunning = false;
            if ((this.trdDetecter != null) && this.trdDetecter.IsAlive)
            {
                try
                {
                    this.trdDetecter.Abort();
                }
                catch
                {
                }
                finally
                {
                    FirmwareUpdatorMutex.Release();
                    this.trdDetecter = null;
                }
            }
        }

        private void NotifyButtonEvent(string notifyMsg, int index)
        {
            if (OnHomebuttonEvent != null)
            {
                this.OnHomebuttonEvent(notifyMsg, index);
            }
        }

        private void TrdDetecterFunc(object obj)
        {
            try
            {
                // The mutex is held while the thread runs, including while paused, so anything
                // else taking it waits until the thread ends.
                FirmwareUpdatorMutex.Acquire();
                while (IsTrdRunning)
                {                    
                    // Sleeping first means the first poll comes about a second after the thread
                    // starts.
                    Thread.Sleep(1000);
                    // An exception on one chip skips the remaining chips for this cycle, but
                    // polling continues on the next cycle.
                    try
                    {
                        if (!(IsPaused()))
                        {
                            byte[] RetBuffer = new byte[0];                           
                            for (int i = 0; i < this.ChipSDK.ICNumber; i++)
                            {
                                BtnComd.RW_Direction = CommandProtocol.RW_DirectionValue.Reply;
                                BtnComd.CreateCommandBytes(this.ChipSDK.ChipType);
                                RetBuffer = this.ChipSDK.GetCMD(i, BtnComd.CommandBytes);
                                bool status = btnStatus;
                                // A forced status is read and cleared per chip, so it counts only
                                // for the next chip polled.
                                ClearBtnStatus();
                                // A forced status is reported only when that chip's reply passes
                                // this check, and is discarded otherwise.
                                if (RetBuffer[1] == 98) {
                                    if ((RetBuffer[9] == 49) || status) {                                        
                                        System.Console.WriteLine("MicroKey: " + i.ToString());
                                        NotifyButtonEvent("Button Pressed!!", i); 
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            finally
            {
                FirmwareUpdatorMutex.Release();
            }
        }

        /// <summary>
        /// Receives a fixed message and the index of the chip that reported the press.
        /// </summary>
        public delegate void dlg_homebtn(string msg,int index);

        private enum State
        {
            Idle,
            Normal
        }
    }
}
