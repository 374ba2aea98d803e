/*
 * Follows input from raw events to listeners. EventProc queues s_SysEvent values, and
 * w_ProcessEvents hands them to the listener subscribed for their field_2 slot. KeyboardProc turns
 * scan codes into keyboard events, and the Android GameView and TouchInterface turn touches into
 * clicks and selections. Each test collects what its listeners hear in _heard and compares slots,
 * points and characters.
 */
using System.Collections.Generic;
using Android.Views;
using WinWar.Core;
using WinWar.Core.Core.Events;
using WinWar.Core.VideoSystem;
using WinWar.Game;
using WinWarApp.Platfrom;
using Xunit;

namespace WinWar.Tests
{
    public class InputTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test starts with its own
        /// EventProc and an empty list.
        /// </summary>
        private readonly EventProc _events = new EventProc();
        private readonly List<s_SysEvent> _heard = new List<s_SysEvent>();

        private void Listen(params ListenerTypeEnum[] slots)
        {
            foreach (var slot in slots)
            {
                _events.SubscribeListener(slot, e => _heard.Add(e));
            }
        }

        [Fact]
        public void EventsReachTheListenerOfTheirSlotInOrder()
        {
            Listen(ListenerTypeEnum.Keyboard, ListenerTypeEnum.LeftButtonUp);
            // Three events are queued, but only the two with subscribed slots are heard, in queue
            // order: LeftButtonUp (5), then Keyboard (0). The LeftButtonDown event has no
            // listener.
            _events.w_SetSysEvent(new s_SysEvent { SenderId = 4, field_2 = (int)ListenerTypeEnum.LeftButtonUp });
            _events.w_SetSysEvent(new s_SysEvent { SenderId = 128, field_2 = (int)ListenerTypeEnum.Keyboard, KeyboardState = 1 });
            _events.w_SetSysEvent(new s_SysEvent { SenderId = 2, field_2 = (int)ListenerTypeEnum.LeftButtonDown });

            _events.w_ProcessEvents();

            Assert.Equal(new[] { 5, 0 }, _heard.ConvertAll(e => e.field_2));
        }

        [Fact]
        public void MaskedEventsAreDropped()
        {
            Listen(ListenerTypeEnum.LeftButtonDown);
            // The mask is back to 0 before w_ProcessEvents runs, so the event must be refused when
            // it is queued. Resetting the mask keeps other tests unaffected.
            EventProc.V_EVENTS_MASK = 2;
            _events.w_SetSysEvent(new s_SysEvent { SenderId = 2, field_2 = (int)ListenerTypeEnum.LeftButtonDown });
            EventProc.V_EVENTS_MASK = 0;

            _events.w_ProcessEvents();

            Assert.Empty(_heard);
        }

        [Fact]
        public void ScanCodesBecomeKeyEventsWithTheirShiftedCharacter()
        {
            Listen(ListenerTypeEnum.Keyboard);
            KeyboardProc.w_ResetKeyboard();

            // The 0x80 bit marks a release: 0x1F reads as held until 0x1F | 0x80 arrives. Of the
            // five codes, only two give events: 'S' with KeyboardStateEx 2 while 0x2A is down,
            // then 0x48 with no character and its code in field_B.
            KeyboardProc.w_KeyboardSubroutine(0x2A);
            KeyboardProc.w_KeyboardSubroutine(0x1F);
            bool heldWhilePressed = KeyboardProc.IsKeyPressed(0x1F);
            KeyboardProc.w_KeyboardSubroutine(0x1F | 0x80);
            KeyboardProc.w_KeyboardSubroutine(0x2A | 0x80);
            KeyboardProc.w_KeyboardSubroutine(0x48);
            _events.w_ProcessEvents();

            Assert.True(heldWhilePressed);
            Assert.False(KeyboardProc.IsKeyPressed(0x1F));
            Assert.Equal(2, _heard.Count);
            Assert.Equal((byte)'S', _heard[0].Char);
            Assert.Equal(128, _heard[0].SenderId);
            Assert.Equal(2, _heard[0].KeyboardStateEx);
            Assert.Equal(0, _heard[1].Char);
            Assert.Equal(0x48, _heard[1].field_B);
        }

        [Fact]
        public void ATapOnTheViewIsAClickAtTheGamesPoint()
        {
            Listen(ListenerTypeEnum.LeftButtonDown, ListenerTypeEnum.LeftButtonUp);
            // The 640 by 400 view maps onto the game at half scale. A tap at (200, 100) arrives as
            // LeftButtonDown (4) and LeftButtonUp (5) at game point (100, 50).
            new VideoProc().w_InitScreen2();
            var view = new GameView(new Android.App.Activity(), new AndroidDisplay());
            view.Layout(0, 0, 640, 400);

            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 200, 100));
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 200, 100));
            _events.w_ProcessEvents();

            Assert.Equal(new[] { 4, 5 }, _heard.ConvertAll(e => e.field_2));
            Assert.Equal(100, _heard[0].MouseX);
            Assert.Equal(50, _heard[0].MouseY);
        }

        [Fact]
        public void ADoubleTapSelectsTheTappedUnitsKindOnScreen()
        {
            LevelTests.LoadCampaignLevel(0);
            // The flag is cleared in finally, so a failing tap leaves no state behind for other
            // tests. The selection count is read after the network step runs.
            GameProc.V_IS_INSIDE_GAME_CYCLE = true;
            var touch = new TouchInterface();
            // The taps land in the middle of cell (7, 3): 72 + 112 + 8 = 192 and 12 + 48 + 8 = 68.
            // Two taps select the two units of that kind on screen.
            int x = 72 + 7 * 16 + 8, y = 12 + 3 * 16 + 8;
            try
            {
                for (int tap = 0; tap < 2; tap++)
                {
                    touch.ActionDown(x, y);
                    touch.ActionUp(x, y);
                }
            }
            finally
            {
                GameProc.V_IS_INSIDE_GAME_CYCLE = false;
            }
            LevelTests._netProc.w_ProcessNetwork();

            Assert.Equal(2, WinWar.WIP.Game.Selection.V_SELECTED_CNT[0]);
        }

        [Fact]
        public void ALongPressLiftedOffTheMapEndsTheBoxSelection()
        {
            LevelTests.LoadCampaignLevel(0);
            GameProc.V_IS_INSIDE_GAME_CYCLE = true;
            var touch = new TouchInterface();
            try
            {
                // The press starts on cell (7, 3) and is lifted at (30, 100), left of the 72
                // offset used for map cells. Afterwards, key 29 must no longer read as held.
                touch.ActionDown(72 + 7 * 16 + 8, 12 + 3 * 16 + 8);
                touch.LongPress();
                touch.ActionUp(30, 100);
            }
            finally
            {
                GameProc.V_IS_INSIDE_GAME_CYCLE = false;
            }

            Assert.False(KeyboardProc.IsKeyPressed(29));
        }
    }
}
