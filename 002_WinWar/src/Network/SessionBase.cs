/*
 * Keeps an ordered, resendable packet stream between two players over a NetworkDriverBase. Each
 * sent packet takes the next V_SESSION_LAST_PACKET_ID and is stored in the ten-slot
 * V_LOCAL_PACKETS ring. Incoming packets land in the four-slot V_REMOTE_PACKETS ring and are
 * accepted only in V_NET_PACKET_REMOTE_ID order. On a gap or a timeout the receiver sends
 * WaitNextPacket with the id it needs, and the peer resends its stored packets from that id
 * onward. w_ClearNetData resets all three counters to 1 and empties both rings.
 */
namespace WinWar.Network
{
    using System;
    using System.Threading;
    using WinWar.Core;
    using WinWar.Core.Network;
    using WinWar.Core.Network.Packets;
    using WinWar.Core.VideoSystem;
    using WinWar.Controls;
    using WinWar.Network.Drivers;
    using WinWar.Network.Packets;

    public abstract class SessionBase
    {
        protected NetworkDriverBase _driver;
        /// <summary>
        /// Shared buffer for control packets (WaitNextPacket, Disconnect). These carry only the
        /// 4-byte body header and are sent with a wire size of 8.
        /// </summary>
        private s_PacketDataExt V_SYNC_INFO_PACKET = new s_PacketDataExt();
        internal PacketArray V_REMOTE_PACKETS = new PacketArray(4);
        internal PacketArray V_LOCAL_PACKETS = new PacketArray(10);
        /// <summary>
        /// V_NET_PACKET_REMOTE_ID is the next id expected from the peer. V_NET_PACKET_LOCAL_ID is
        /// the next local packet w_Session_GetPacket hands back. V_SESSION_LAST_PACKET_ID is the id
        /// the next send will take.
        /// </summary>
        internal ushort V_NET_PACKET_REMOTE_ID;
        internal ushort V_NET_PACKET_LOCAL_ID;
        internal bool V_IS_NET_GAME_SETUP;
        internal bool V_SESSION_IS_CONNECTED;
        internal bool V_SESSION_IS_SERVER = true;
        internal ushort V_SESSION_LAST_PACKET_ID;
        /// <summary>
        /// Set when a packet arrived one id early and is waiting in the remote ring for the next
        /// w_Session_GetPacket call.
        /// </summary>
        internal bool V_HAS_RECEIVED_PACKET;
        internal bool V_LOCK_GAME_CONTROL;

        protected SessionBase()
        {
        }

        internal bool w_SendPacketData3(s_PacketData3 packet)
        {
            // The id and the ring slot are taken before the connected check, so an unconnected
            // send still uses up both.
            packet.PacketId = this.V_SESSION_LAST_PACKET_ID;
            this.V_SESSION_LAST_PACKET_ID++;

            this.V_LOCAL_PACKETS.GetNextIndex();

            if (this.V_SESSION_IS_CONNECTED)
            {
				// Marks the sender's role on the packet; w_Session_CheckSyncState ignores a marked
				// packet whose IsServerFlag matches its own role.
				if (this.V_SESSION_IS_SERVER)
                {
                    packet.PacketFlags |= PacketFlagsEnum.Unknown7Flag;
                    packet.PacketFlags |= PacketFlagsEnum.IsServerFlag;
                }
                else
                {
                    packet.PacketFlags |= PacketFlagsEnum.Unknown7Flag;
                }
            }

            // Copies PacketSize bytes, header first, to byte 4 of the slot's PacketData.Body, then
            // sends 4 more bytes for the CRC and length prefix; a PacketSize of 10 goes out as 14
            // bytes.
            Array.Copy(packet.Body, 0, this.V_LOCAL_PACKETS.GetCurrent().PacketData.Body, 4, packet.PacketSize);
			this._driver.w_Net_SendWithCRC(this.V_LOCAL_PACKETS.GetCurrent(), (ushort) (packet.PacketSize + 4));
            return false;
        }

		internal bool w_Session_FindOpponent()
		{
            VideoProc.V_VIDEOLAYERS[MouseProc.V_MOUSE_VIDEOLAYER].Active = false;
            VideoProc.w_ProcessScreenImages();
            bool result = this._driver.V_NET_PING_PROC();
            MouseProc.w_ActivateMouse();
            VideoProc.w_ProcessScreenImages();
            return result;
        }

		public int w_GetSendPacketsCount()
		{
			if (this.V_SESSION_IS_CONNECTED)
			{
				// Counts sent packets not yet read back through the local path; last id 7 and
				// local id 4 give 3. Returns 0 when not connected.
				return this.V_SESSION_LAST_PACKET_ID - this.V_NET_PACKET_LOCAL_ID;
			}

			return 0;
		}

		internal void w_ClearNetData()
		{
			V_NET_PACKET_REMOTE_ID = 1;
			V_NET_PACKET_LOCAL_ID = 1;
			V_SESSION_LAST_PACKET_ID = 1;
			V_REMOTE_PACKETS.Clear(0);
			V_LOCAL_PACKETS.Clear(9);
			V_HAS_RECEIVED_PACKET = false;
			NetProc.sub_21974();
		}

		/// <summary>
		/// Returns true only when the session was ended, by Ctrl/Break+Esc, by a Disconnect packet
		/// or by sub_1A9A4; otherwise the packet read is placed in packet and false is returned.
		/// </summary>
		internal bool w_Session_GetPacket(bool remotePacket, ref s_PacketData3 packet)
		{
			// Timeout budget in rounds of 50 clock ticks: 15, or 60 when V_LOCK_GAME_CONTROL is
			// set.
			bool read_eof_error = false;
			int num_tries = 15;
			if (V_LOCK_GAME_CONTROL)
			{
				num_tries = 60;
			}

			if (!remotePacket)
			{
                // Advances V_NET_PACKET_LOCAL_ID even when the lookup misses, so a missing id is
                // skipped rather than retried.
                s_PacketDataExt localPacket = this.w_GetLocalPacket(this.V_NET_PACKET_LOCAL_ID);
                this.V_NET_PACKET_LOCAL_ID += 1;
				if (localPacket == null)
				{
					ErrorProc.w_PrintConsole("Packet Error:1");
					// A miss reads as an empty packet.
					packet = new s_PacketData3 { PacketFlags = PacketFlagsEnum.Empty };
					return false;
				}
				packet = localPacket.PacketData;
				return false;
			}

			if (V_HAS_RECEIVED_PACKET)
			{
				s_PacketDataExt remotePacket_ = w_GetRemotePacket(this.V_NET_PACKET_REMOTE_ID);
				if (remotePacket_ != null)
				{
					packet = remotePacket_.PacketData;
					V_HAS_RECEIVED_PACKET = false;
					V_NET_PACKET_REMOTE_ID++;
					return false;
				}
			}

		    // Reads go into the current remote slot, which packet already refers to, so a
		    // SyncFinished read reaches the caller through packet without a copy.
		    s_PacketDataExt tempPacket = V_REMOTE_PACKETS.GetCurrent();
            packet = tempPacket.PacketData;

			int deadline = SystemProc.j___clock_() + 50;

            while (true)
			{
                Thread.Sleep(0);
                // On Esc with Control or Break: sends a Disconnect carrying the next unused local
                // id three extra times, waits 300, closes the session and returns to the main
                // menu.
                if (KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.ESC] != 0)
				{
					if (KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.CONTROL] != 0 || KeyboardProc.V_KEY_PRESSED_STATES[(int)KCODE.BREAK] != 0)
					{
						V_SYNC_INFO_PACKET.PacketData.PacketSize = 4;
						V_SYNC_INFO_PACKET.PacketData.PacketFlags = PacketFlagsEnum.Disconnect;
						V_SYNC_INFO_PACKET.PacketData.PacketId = this.V_SESSION_LAST_PACKET_ID;
					    this._driver.word_52A7E += 3;
					    this._driver.w_Net_SendWithCRC(V_SYNC_INFO_PACKET, 8);
                        this._driver.word_52A7E -= 3;
						SystemProc.j___delay_(300);
						w_Net_CloseSession();
						FormBase.word_5176A = true;
						MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
						return true;
					}
				}

			    DataReadResult readResult = this._driver.w_Net_ReadWithCRC(tempPacket);
				if (readResult == DataReadResult.Success)
				{
					SyncState syncState = this.w_Session_CheckSyncState(tempPacket.PacketData);
					// Got the expected packet: advance the ring so the next read uses another
					// slot. A Disconnect ends the session instead of returning.
					if (syncState == SyncState.SyncFinished)
					{
						V_REMOTE_PACKETS.GetNextIndex();
						if (tempPacket.PacketData.PacketFlags != PacketFlagsEnum.Disconnect)
						{
							return false;
						}
						NetProc.V_NET_IS_SERVER = true;
						w_Net_CloseSession();
						FormBase.word_5176A = true;
						MainProc.V_GAME_MAIN_STATE = e_GameStates.e_GameStates_MainMenu;
						return true;
					}
					else if (syncState == SyncState.NeedResponse)
					{
						V_REMOTE_PACKETS.GetNextIndex();
						tempPacket = V_REMOTE_PACKETS.GetCurrent();
						packet = tempPacket.PacketData;
						V_HAS_RECEIVED_PACKET = true;
					}
				}
				else
				{
					if (readResult == DataReadResult.Fail)
					{
						read_eof_error = true;
					}
					SystemProc.j___delay_(20);
				}

				// && binds tighter than ||, so a resend is requested after a failed read followed
				// by an empty one, or whenever the deadline has passed.
				if (read_eof_error && readResult == DataReadResult.Empty || deadline < SystemProc.j___clock_())
				{
					read_eof_error = false;
					V_SYNC_INFO_PACKET.PacketData.PacketSize = 4;
					V_SYNC_INFO_PACKET.PacketData.PacketFlags = PacketFlagsEnum.WaitNextPacket;
					V_SYNC_INFO_PACKET.PacketData.PacketId = V_NET_PACKET_REMOTE_ID;
					_driver.w_Net_SendWithCRC(V_SYNC_INFO_PACKET, 8);
					if (deadline < SystemProc.j___clock_())
					{
						deadline = SystemProc.j___clock_() + 50;
						num_tries--;
						// Tries start at 15 (or 60), so this runs on the 16th (or 61st) expiry;
						// the count is reset, and only a true result from sub_1A9A4 ends the wait.
						if (num_tries == -1)
						{
							if (V_LOCK_GAME_CONTROL)
							{
								num_tries = 60;
							}
							else
							{
								num_tries = 15;
							}
							if (sub_1A9A4())
							{
								return true;
							}
						}
					}
				}
			}
		}

		internal s_PacketDataExt w_GetRemotePacket(ushort packetId)
		{
			return V_REMOTE_PACKETS.GetById(packetId);
		}

		internal s_PacketDataExt w_GetLocalPacket(ushort packetId)
		{
			// Ids equal to V_SESSION_LAST_PACKET_ID or one above it have not been sent yet, so
			// they give null.
			if (packetId == this.V_SESSION_LAST_PACKET_ID)
			{
				return null;
			}
			if (packetId == this.V_SESSION_LAST_PACKET_ID + 1)
			{
				return null;
			}

			return this.V_LOCAL_PACKETS.GetById(packetId);
		}

		/// <summary>
		/// Advances a slot index that wraps at 4, so 3 becomes 0; w_GetNextPacket2Id wraps at 10
		/// the same way, so 9 becomes 0.
		/// </summary>
		internal static int w_GetNextPacket1Id(ref ushort val)
		{
			val += 1;
			if (val >= 4)
			{
				val = 0;
			}
			return val;
		}

		internal static int w_GetNextPacket2Id(ref ushort val)
		{
			val += 1;
			if (val == 10)
			{
				val = 0;
			}
			return val;
		}

		private bool sub_1A9A4()
		{
			bool v_net_is_server = NetProc.V_NET_IS_SERVER;
			NetProc.V_NET_IS_SERVER = true;
			NetProc.V_NET_IS_CONNECTED = false;
			short result = VideoProc.V_VIDEOLAYERS[0].Active_old;
            NetProc.V_NET_IS_SERVER = v_net_is_server;
			NetProc.V_NET_IS_CONNECTED = true;
            VideoProc.V_VIDEOLAYERS[0].Active_old = result;

			return false;
		}

		/*!
		 * \brief Variant of #w_Net_CloseSession which ignores ''exitCode''.
		 * \param exitCode Status code to exit with.
		 */
		public void w_Net_CloseSession(int exitCode)
		{
			w_Net_CloseSession();
		}

		/*!
		 * \brief Close the current game session.
		 */
		public void w_Net_CloseSession()
		{
			// When a game was set up, resends the current local packet three extra times with its
			// stored wire length, then waits 300 before teardown.
			if (this.V_IS_NET_GAME_SETUP)
			{
				this._driver.word_52A7E += 3;
				this._driver.w_Net_SendWithCRC(V_LOCAL_PACKETS.GetCurrent(), V_LOCAL_PACKETS.GetCurrent().PacketSize);
                this._driver.word_52A7E -= 3;
				SystemProc.j___delay_(300);
			}

			this.V_SESSION_IS_CONNECTED = false;
			NetProc.V_NET_IS_CONNECTED = false;
			this.V_SESSION_IS_SERVER = true;
			NetProc.V_NET_IS_SERVER = true;
			LevelProc.V_COUNTERS.IsCustomMap = 0;
			this.V_IS_NET_GAME_SETUP = false;

			if (this._driver != null)
			{
				this._driver.sub_20B70();
                this._driver = null;
			}
		}

		private SyncState w_Session_CheckSyncState(s_PacketData3 packet)
		{
			// Returns Wait for a role-marked packet whose role matches this session's own.
			if ((packet.PacketFlags & PacketFlagsEnum.Unknown7Flag) != 0 && ((packet.PacketFlags & PacketFlagsEnum.IsServerFlag) != 0) == this.V_SESSION_IS_SERVER)
			{
				return SyncState.Wait;
			}

			packet.PacketFlags &= PacketFlagsEnum.RemoveFlags;

			switch (packet.PacketFlags)
			{
				case PacketFlagsEnum.Empty:
				case PacketFlagsEnum.GameInfoSync:
				case PacketFlagsEnum.InGameData:
				case PacketFlagsEnum.EventSync:
				case PacketFlagsEnum.UnknownType6:
				case PacketFlagsEnum.UnknownType7:
					{
						// At the expected id: accept it and expect the next one. One id ahead: ask
						// the peer to resend the expected id and report NeedResponse. Older ids
						// were already accepted and are dropped.
						if (packet.PacketId == this.V_NET_PACKET_REMOTE_ID)
						{
							this.V_NET_PACKET_REMOTE_ID++;
							return SyncState.SyncFinished;
						}
						else if (packet.PacketId == this.V_NET_PACKET_REMOTE_ID + 1)
						{
                            this.V_SYNC_INFO_PACKET.PacketData.PacketSize = 4;
                            this.V_SYNC_INFO_PACKET.PacketData.PacketFlags = PacketFlagsEnum.WaitNextPacket;
                            this.V_SYNC_INFO_PACKET.PacketData.PacketId = this.V_NET_PACKET_REMOTE_ID;
                            _driver.w_Net_SendWithCRC(this.V_SYNC_INFO_PACKET, 8);
							return SyncState.NeedResponse;
						}
						else if (packet.PacketId < this.V_NET_PACKET_REMOTE_ID)
						{
							return SyncState.Wait;
						}
						else if (packet.PacketId == this.V_NET_PACKET_REMOTE_ID || packet.PacketId == this.V_NET_PACKET_REMOTE_ID + 1)
						{
							return SyncState.SyncFinished;
						}
						else
						{
							return SyncState.Wait;
						}
					}
				case PacketFlagsEnum.WaitNextPacket:
					{
                        // Resends every stored local packet from the requested id up to the last
                        // sent one; a request for 5 with last id 8 resends 5, 6 and 7.
                        for (ushort id = packet.PacketId; id < this.V_SESSION_LAST_PACKET_ID; id++)
						{
							s_PacketDataExt data = this.w_GetLocalPacket(id);
							if (data != null)
							{
								this._driver.w_Net_SendWithCRC(data, (ushort) (data.PacketSize + 4));
							}
						}

						return SyncState.Wait;
					}
				case PacketFlagsEnum.Disconnect:
					{
						// Accepts a Disconnect at the expected id or one above it, without
						// advancing V_NET_PACKET_REMOTE_ID.
						if (packet.PacketId == this.V_NET_PACKET_REMOTE_ID || packet.PacketId == this.V_NET_PACKET_REMOTE_ID + 1)
						{
							return SyncState.SyncFinished;
						}
						else
						{
							return SyncState.Wait;
						}
					}
			}

			return SyncState.Wait;
		}
    }
}
