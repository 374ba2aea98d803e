using System;
using WinWar.Core;
using WinWar.Core.Common;
using WinWar.Core.Game;
using WinWar.Game.BulletActions;
using WinWar.Game.GameActions;
using WinWar.Game.GameObjects;
using WinWar.WIP.Game;
using WinWar.Network;

namespace WinWar.Game
{
    /// <summary>
    /// Plans, animates and ends the actions of objects.
    /// </summary>
    public class ActionProc : BusinessUnit
    {
        internal static int V_CUR_ACTION;
        internal static short V_WIND_DIRECTION_X;
        internal static short V_WIND_DIRECTION_Y;
        internal static e_AiAction[] byte_55264 = new e_AiAction[Enum.GetValues(typeof(e_Action)).Length];

        /// <summary>
        /// The class that carries out each action.
        /// </summary>
        internal static GameActionBase[] V_ACTIONS = new GameActionBase[Enum.GetValues(typeof(e_Action)).Length];

        internal DamageProc _damage;
        private EndMissionProc _endMissionPage;

        public ActionProc(NetworkSession session, EndMissionProc endMissionPage) : base(session)
        {
            _endMissionPage = endMissionPage;
            _damage = new DamageProc(this);
            var stop = new ActionStop();
            V_ACTIONS[(int)e_Action.e_Action_Stop] = stop;
            V_ACTIONS[(int)e_Action.e_Action_Wait] = stop;
            V_ACTIONS[(int)e_Action.e_Action_Move] = new ActionMove();
            V_ACTIONS[(int)e_Action.e_Action_Attack1] = new ActionAttack(e_Action.e_Action_Attack1);
            V_ACTIONS[(int)e_Action.e_Action_Attack2] = new ActionAttack(e_Action.e_Action_Attack2);
            V_ACTIONS[(int)e_Action.e_Action_AttackPosition] = new ActionAttack(e_Action.e_Action_AttackPosition);
            V_ACTIONS[(int)e_Action.e_Action_Harvest] = new ActionHarvest();
            V_ACTIONS[(int)e_Action.e_Action_BuildInside] = new ActionBuildInside();
            V_ACTIONS[(int)e_Action.e_Action_Repair] = new ActionRepair();
            V_ACTIONS[(int)e_Action.e_Action_Return] = new ActionReturn();
            V_ACTIONS[(int)e_Action.e_Action_Train] = new ActionTrain();
            V_ACTIONS[(int)e_Action.e_Action_Upgrade] = new ActionUpgrade();
            V_ACTIONS[(int)e_Action.e_Action_RebuildTH] = new ActionRebuildTH();
            V_ACTIONS[(int)e_Action.e_Action_RelativeAttack] = new ActionRelativeAttack();
            V_ACTIONS[(int)e_Action.e_Action_sub_20FAC] = new ActionSub_20FAC();
            V_ACTIONS[(int)e_Action.e_Action_Wounded] = new ActionWounded();
            var spell = new ActionCastSpell();
            for (var action = e_Action.e_Action_Healing; action <= e_Action.e_Action_CloudOfPosion; action++)
            {
                V_ACTIONS[(int)action] = spell;
            }
            BulletsContainer.V_BULLET_ACTIONS = new BulletActionBase[]
            {
                new BulletActionEmpty(), new BulletActionFly(), new BulletActionCatapult(), new BulletActionPoision(),
                new BulletActionFireball(), new BulletActionStop(), new BulletActionDamage(), new BulletActionUnused()
            };
            foreach (var bulletAction in BulletsContainer.V_BULLET_ACTIONS)
            {
                bulletAction.Damage = _damage;
            }
            foreach (var gameAction in V_ACTIONS)
            {
                if (gameAction != null)
                {
                    gameAction.ActionProc = this;
                }
            }
        }

        /// <summary>
        /// One game cycle of an object: its animation goes on, and when the animation script ends
        /// the action takes its next step; an action that did not start another animation starts
        /// its own again.
        /// </summary>
        internal static void w_ProcessObject(s_Object obj)
        {
            if (!SpritesAnimation.w_AnimateObject(obj))
            {
                return;
            }
            ushort script = obj.SpriteAnimationPointer;
            V_ACTIONS[(int)obj.CurrentAction].ExecuteAction(obj, 0);
            if (obj.SpriteAnimationPointer == script && (obj.Flags & ObjectFlags.Inactive207) == 0)
            {
                SpritesAnimation.w_SetupObjectSpeed(obj, obj.CurrentAction);
            }
        }

        /// <summary>
        /// Gives the object an order: the target cell, or the target object's cell, and a route
        /// to plan afresh; the action's class then sets what the object does first.
        /// </summary>
        internal static void w_PerformActionPlan(s_Object obj, int y, s_Object target, int x, e_Action action)
        {
            if (target != null)
            {
                x = target.MapX;
                y = target.MapY;
            }
            obj.TargetX = (byte)x;
            obj.TargetY = (byte)y;
            if (obj is s_Unit unit)
            {
                unit.TargetPointer = target;
                unit.RoutePointIndex = 20;
            }
            V_ACTIONS[(int)action].PlanAction(obj);
        }

        /// <summary>
        /// The point of an animation where the action acts, such as a blow landing.
        /// </summary>
        internal static void w_AnimanteAction(s_Object obj)
        {
            V_ACTIONS[(int)obj.CurrentAction].AnimateAction(obj);
        }

        /// <summary>
        /// The order of the current player's command: each of its selected objects that it owns
        /// takes it.
        /// </summary>
        internal static void sub_260C8(int x, int y, s_Object target, e_Action action)
        {
            for (s_Object obj = Selection.w_GetFirstSelectedObject(); obj != null; obj = Selection.w_GetNextSelectedObject())
            {
                if (obj.PlayerId == NetProc.V_CURRENT_PLAYER)
                {
                    w_PerformActionPlan(obj, y, target, x, action);
                }
            }
        }

        /// <summary>
        /// Takes a destroyed object out of play: off the map, the tallies, the draw order and
        /// the selections; a structure leaves an explosion, a unit a corpse (type 51) in its
        /// pool slot, which is free again.
        /// </summary>
        internal void w_DestroyObject(s_Object obj)
        {
            sub_13C84(obj);
            if (obj.IsStructure())
            {
                MapProc.w_RemoveStructFromMap(obj);
                BulletsProc.w_MakeStructExplosion(obj);
            }
            else
            {
                MapProc.w_RemoveObjectFromMap(obj);
            }
            LevelProc.SortedList.w_SortList_Remove(obj);
            Selection.w_Unselect(obj);
            obj.Flags = ObjectFlags.Inactive207 | ObjectFlags.Super_20F;
            obj.Health = 0;
            if (!obj.IsStructure())
            {
                obj.Type = 51;
                obj.Flags |= ObjectFlags.Corpse;
            }
        }

        /// <summary>
        /// An unbuilt site is given up: three quarters of its cost come back, its worker comes
        /// out, and the site is removed.
        /// </summary>
        internal void w_CancelBuilding(s_Object obj)
        {
            if (obj == null || (obj.Flags & (ObjectFlags.AlreadyProduced | ObjectFlags.Inactive207)) != 0)
            {
                return;
            }
            LevelProc.V_LEVEL_DATA.V_GOLD[obj.PlayerId] += (uint)(BuildingProc.V_GOLD_COST[obj.Type] * 30 / 4);
            LevelProc.V_LEVEL_DATA.V_LUMBER[obj.PlayerId] += (uint)(BuildingProc.V_LUMBER_COST[obj.Type] * 30 / 4);
            w_DestroyObject(obj);
            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                if (LevelProc.V_OBJECTS_PTR[i] is s_Unit builder && (builder.Flags & ObjectFlags.IsInside) != 0 && builder.TargetPointer == obj
                    && builder.w_LeaveBuilding(obj))
                {
                    builder.w_SetActionToDo(e_Action.e_Action_Stop);
                }
            }
        }

        /// <summary>
        /// Takes the object out of its player's tallies and scores, and out of the town hall slot.
        /// </summary>
        internal void sub_13C84(s_Object obj)
        {
            GameProc.CountObject(obj, -1);
            if (!obj.IsStructure())
            {
                ScoreProc.w_Scores_UnitChanged(obj, 0);
            }
            else if ((obj.Flags & ObjectFlags.AlreadyProduced) != 0)
            {
                ScoreProc.w_BuildingCreated(obj, -1);
            }
            if (GameProc.V_TOWN_HALL_PTR[obj.PlayerId] == obj)
            {
                GameProc.V_TOWN_HALL_PTR[obj.PlayerId] = null;
            }
        }
    }
}
