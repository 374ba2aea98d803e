/*
 * Runs the spell-casting action through a lookup table indexed by the caster's current action,
 * where each entry is a spell routine taking the caster and a flag. ExecuteAction calls the
 * routine with false, which only checks that the spell can be cast (mostly a mana check).
 * AnimateAction calls it with true, which pays the mana and applies the effect. Both share the
 * global ActionProc.V_CUR_ACTION with PlanAction, which reads it as the chosen spell and clears it
 * on every exit. Area spells take a free bullet and place it at the centre of the target tile.
 */
using WinWar.Game.ActionMenus;
using WinWar.Core;
using WinWar.Core.Game;
using WinWar.Game.BulletActions;
using WinWar.Game.Enums;
using WinWar.Game.GameObjects;

namespace WinWar.Game.GameActions
{
    internal class ActionCastSpell : GameActionBase
    {
        /// <summary>
        /// Applies the spell by invoking its routine with true. Every spell except Rain of Fire
        /// then drops back to Stop after one cast. Rain of Fire keeps its action and is cast again
        /// on later animation calls until w_CastRainOfFire runs out of mana and stops the unit
        /// itself.
        /// </summary>
        internal override void AnimateAction(s_Object obj)
        {
            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_EyeOfNewt) != 0)
            {
                obj.Mana = 0xff;
            }

            // Unit casts: the table holds s_Unit routines, so obj must be a unit.
            V_MAGIC_PROC[(int)obj.CurrentAction].Invoke((s_Unit)obj, true);
            if (obj.CurrentAction != e_Action.e_Action_RainOfFire)
            {
                obj.w_SetActionToDo(e_Action.e_Action_Stop);
            }
        }

        internal override bool ExecuteAction(s_Object obj, int arg)
        {
            // Published globally for the duration of the call and reset to 0 on both return paths.
            ActionProc.V_CUR_ACTION = (int)obj.CurrentAction;
            var unit = (s_Unit)obj;
            // The effect bits for this spell: 1 means the spell aims at a target, 4 means it can
            // aim at a map point when there is no target object, and 2 skips the target and range
            // check below.
            byte effect = ActionMenuProc.V_ACTION_EFFECT[(int)obj.CurrentAction];
            if ((effect & 1) != 0)
            {
                // Point-targeted with no object: the caster only turns toward TargetX/TargetY,
                // since there is no object to track or range-check.
                if ((effect & 4) != 0 && unit.TargetPointer == null)
                {
                    unit.Direction = s_Direction.w_TwoPointsDirection(unit.MapX, unit.MapY, unit.TargetX, unit.TargetY);
                }
                else
                {
                    // sub_2EEFC returns true when it has already replaced the action (target lost,
                    // or out of range and a move was planned). In that case the spell is not cast
                    // this tick.
                    if ((effect & 2) == 0 && this.sub_2EEFC(unit, obj.CurrentAction, true))
                    {
                        ActionProc.V_CUR_ACTION = 0;
                        return true;
                    }
                    unit.Direction = unit.w_DirectionToTarget();
                }
            }

            // Cast check only. If the spell cannot be cast, w_CastMagic stops the unit.
            this.w_CastMagic(obj);
            ActionProc.V_CUR_ACTION = 0;
            return true;
        }

        /// <summary>
        /// Turns the spell chosen in ActionProc.V_CUR_ACTION into queued actions. Spells with
        /// effect bit 8 need a live non-building target. Otherwise the unit is cancelled back to
        /// Stop then Wait.
        /// </summary>
        internal override void PlanAction(s_Object obj)
        {
            var unit = (s_Unit)obj;
            if ((ActionMenuProc.V_ACTION_EFFECT[ActionProc.V_CUR_ACTION] & 0x08) != 0)
            {
                var target = unit.TargetPointer;
                if (target == null)
                {
                    ActionProc.V_CUR_ACTION = 0;
                    unit.w_SetActionToDo2(e_Action.e_Action_Stop, e_Action.e_Action_Wait);
                    return;
                }
                // Types from ObjectTypes.Mud through 50 are the range this code treats as
                // buildings (see the message). w_CastHealing uses the same test.
                if (target.Type >= ObjectTypes.Mud && target.Type <= 50)
                {
                    MapFrameProc.w_PrepareMessage("Cannot cast on buildings.", 36);
                    ActionProc.V_CUR_ACTION = 0;
                    unit.w_SetActionToDo2(e_Action.e_Action_Stop, e_Action.e_Action_Wait);
                    return;
                }
            }

            // Targeted spells queue Move first with the spell as the follow-up, so the caster
            // walks into range. Other spells are queued directly, with Stop after them.
            if ((ActionMenuProc.V_ACTION_EFFECT[ActionProc.V_CUR_ACTION] & 1) != 0)
            {
                obj.w_SetActionToDo2(e_Action.e_Action_Move, (e_Action)ActionProc.V_CUR_ACTION);
            }
            else
            {
                obj.w_SetActionToDo2((e_Action)ActionProc.V_CUR_ACTION, e_Action.e_Action_Stop);
            }
            ActionProc.V_CUR_ACTION = 0;
        }
        
        /// <summary>
        /// Indexed by (int)CurrentAction and holds 32 entries. Only entries 17 to 27 hold real
        /// spells, and entries 22 to 25 share w_CastSummon, which tells them apart by
        /// CurrentAction. Every other index logs and reports failure.
        /// </summary>
        private readonly MagicDelegate[] V_MAGIC_PROC = new MagicDelegate[] { w_EmptySpell, w_EmptySpell, w_EmptySpell,
                                                                      w_EmptySpell, w_EmptySpell, w_EmptySpell,
                                                                      w_EmptySpell, w_EmptySpell, w_EmptySpell,
                                                                      w_EmptySpell, w_EmptySpell, w_EmptySpell,
                                                                      w_EmptySpell, w_EmptySpell, w_EmptySpell,
                                                                      w_EmptySpell, w_EmptySpell, w_CastHealing,
                                                                      w_CastFarSeening, w_CastInvisibility, w_CastRaiseDead,
                                                                      w_CastUnholyArmor, w_CastSummon, w_CastSummon,
                                                                      w_CastSummon, w_CastSummon, w_CastRainOfFire,
                                                                      w_CastCloudOfPosion, w_EmptySpell, w_EmptySpell,
                                                                      w_EmptySpell, w_EmptySpell};

        /// <summary>
        /// The check half of casting: with false, no spell routine spends mana or changes the
        /// world. The Eye of Newt cheat refills mana first, so the check always sees 0xff.
        /// </summary>
        private void w_CastMagic(s_Object obj)
        {
            if ((LevelProc.V_CHEAT_CODE & e_CheatCodes.e_CheatCodes_EyeOfNewt) != 0)
            {
                obj.Mana = 0xff;
            }

            if (!V_MAGIC_PROC[(int)obj.CurrentAction].Invoke((s_Unit)obj, false))
            {
                obj.w_SetActionToDo(e_Action.e_Action_Stop);
            }
        }
        
        /// <summary>
        /// Fallback for actions with no spell. Returning false makes w_CastMagic stop the unit.
        /// </summary>
        private static bool w_EmptySpell(s_Unit unit, bool arg)
        {
            ErrorProc.w_PrintConsole("spell:1");
            return false;
        }

        /// <summary>
        /// Heals the target by up to 40 points at 3 mana per point, limited by the caster's mana. A
        /// daemon target takes damage instead, capped by its own health. Example: target max 60,
        /// health 35, mana 90 gives 25 points healed and 75 mana spent. With mana 30 the amount is
        /// cut to 10 and mana drops to 0. A target already at full health costs nothing but still
        /// shows the stars.
        /// </summary>
        private static bool w_CastHealing(s_Unit unit, bool arg)
        {
            var target = unit.TargetPointer;
            if (target.Type >= ObjectTypes.Mud && target.Type <= 50)
            {
                // no healing on buildings
                return false;
            }

            if (!arg)
            {
                // The check pass accepts any nonzero mana, because the cost scales with the amount
                // healed.
                return unit.Mana != 0;
            }

            int health = 0;
            // On a daemon healing does damage, as much as the target's current health.
            if (target.Type == (byte)e_ObjectType.e_ObjectType_Daemon)
            {
                health = target.Health;
            }
            else
            {
                health = ObjectStats.V_HEALTH_MAX[target.Type] - target.Health;
            }
            if (health != 0 && unit.Mana != 0)
            {
                if (health > 40)
                {
                    health = 40;
                }
                // Integer division floors, so health*3 never exceeds the mana left and the byte
                // subtraction below cannot go below 0.
                if (health * 3 > unit.Mana)
                {
                    health = unit.Mana / 3;
                }
                if (target.Type == (byte)e_ObjectType.e_ObjectType_Daemon)
                {
                    target.Health -= (short)health;
                }
                else
                {
                    target.Health += (short)health;
                }
                unit.Mana -= (byte)(health * 3);
            }
            GameActionBase.w_MakeSpellEffect(target, e_Bullets.e_Bullets_MagicStars);
            return true;
        }
        /// <summary>
        /// Costs 50 mana and reveals the target tile area for the caster's player. The stars are
        /// drawn at the tile centre: tile (10,4) becomes pixel (168,72).
        /// </summary>
        private static bool w_CastFarSeening(s_Unit unit, bool arg)
        {
            if (unit.Mana < 50)
            {
                return false;
            }

            if (!arg)
            {
                return true;
            }

            unit.Mana -= 50;
            VisibilityProc.sub_2E9C4(unit.TargetX, unit.TargetY, unit.PlayerId);
            BulletsProc.w_ShowEffect((short)(unit.TargetX * 16 + 8), (short)(unit.TargetY * 16 + 8), e_Bullets.e_Bullets_MagicStars);
            return true;
        }

        /// <summary>
        /// Costs 125 mana and sets the target's InvisibleCounter to 3000. sub_2EEFC and ActionStop
        /// both act differently while that counter is nonzero.
        /// </summary>
        private static bool w_CastInvisibility(s_Unit unit, bool arg)
        {
            if (unit.Mana < 125)
            {
                return false;
            }

            if (!arg)
            {
                return true;
            }

            unit.Mana -= 125;
            unit.TargetPointer.InvisibleCounter = 3000;
            GameActionBase.w_MakeSpellEffect(unit.TargetPointer, e_Bullets.e_Bullets_MagicStars);
            return true;
        }
        /// <summary>
        /// The entry check asks for 50 mana, but each raise costs 70, so with 50 to 69 mana the
        /// cast succeeds and raises nothing. The loop scans every object for type 51 with the
        /// Corpse flag and without Super_20D, within a squared distance of 36 tiles. For example,
        /// dx 3 and dy 5 give 34 and are raised, while dx 4 and dy 5 give 41 and are skipped. It
        /// stops once mana falls below 70.
        /// </summary>
        private static bool w_CastRaiseDead(s_Unit unit, bool arg)
        {
            if (unit.Mana < 50)
            {
                return false;
            }
            if (!arg)
            {
                return true;
            }

            for (int i = 0; i < LevelProc.V_OBJECTS_PTR.Length; i++)
            {
                if (unit.Mana < 70)
                {
                    break;
                }
                var unit1 = LevelProc.V_OBJECTS_PTR[i];
                if (unit1.Type != 51)
                {
                    continue;
                }

                if ((unit1.Flags & ObjectFlags.Corpse) == 0)
                {
                    continue;
                }
                if ((unit1.Flags & ObjectFlags.Super_20D) != 0)
                {
                    continue;
                }
                int x = unit1.MapX;
                int dx = unit.MapX - unit1.MapX;
                int y = unit1.MapY;
                int dy = unit.MapY - unit1.MapY;
                if (dy * dy + dx * dx > 36)
                {
                    continue;
                }
                // Stored in the shared container field just before w_CreateUnit, so it is in place
                // for that creation call.
                ObjectsContainer.V_SKELETON_DIRECTION = unit1.Direction;

                if (ObjectsContainer.w_CreateUnit(x * 16, y * 16, 0x1a, unit.PlayerId) != null)
                {
                    unit.Mana -= 70;
                    BulletsProc.w_DoStarsSound(x, y);
                    // Only corpses that produced a unit are marked and charged. A failed creation
                    // leaves both the corpse and the mana unchanged.
                    unit1.Flags |= ObjectFlags.IsInside;
                }
            }
            return true;
        }
        /// <summary>
        /// Costs 125 mana and gives the target an UnholyArmorCounter of 1000, but the price is also
        /// paid in the caster's own health. Above 30 it is halved with integer division (41 becomes
        /// 20). At 30 or less it drops to 1, so the cast never kills the caster.
        /// </summary>
        private static bool w_CastUnholyArmor(s_Unit unit, bool arg)
        {
            if (unit.Mana < 125)
            {
                return false;
            }

            if (!arg)
            {
                return true;
            }

            unit.Mana -= 125;
            unit.TargetPointer.UnholyArmorCounter = 1000;
            if (unit.Health > 30)
            {
                unit.Health = (short)(unit.Health / 2);
            }
            else
            {
                unit.Health = 1;
            }
            GameActionBase.w_MakeSpellEffect(unit.TargetPointer, e_Bullets.e_Bullets_MagicStars);
            return true;
        }
        /// <summary>
        /// The cost per creature depends on which summon action is running: 0xff for the first two
        /// kinds, 60 for the others. Up to four creatures are attempted near the caster, and only
        /// successful attempts are charged. Example: with 200 mana and a 60-cost summon, three
        /// succeed and 20 mana remains. A 0xff summon succeeds at most once from a full 0xff.
        /// </summary>
        private static bool w_CastSummon(s_Unit unit, bool arg)
        {
            e_ObjectType id;
            byte mana;
            if (unit.CurrentAction == e_Action.e_Action_SummonWaterElemental)
            {
                id = e_ObjectType.e_ObjectType_WaterElemental;
                mana = 0xff;
            }
            else if (unit.CurrentAction == e_Action.e_Action_SummonDaemon)
            {
                id = e_ObjectType.e_ObjectType_Daemon;
                mana = 0xff;
            }
            else if (unit.CurrentAction == e_Action.e_Action_SummonScorpions)
            {
                id = e_ObjectType.e_ObjectType_Scorpion;
                mana = 60;
            }
            else
            {
                id = e_ObjectType.e_ObjectType_Spider;
                mana = 60;
            }
            if (unit.Mana < mana)
            {
                return false;
            }

            if (!arg)
            {
                return true;
            }

            // Failed w_Summon2 calls still use up one of the four tries.
            for (int i = 0; i < 4; i++)
            {
                if (unit.Mana < mana)
                {
                    break;
                }
                if (ObjectsContainer.w_Summon2(unit.MapX, unit.MapY, (byte)id, unit.PlayerId, ObjectStats.V_SIZE[(byte)id].Clone()) != null)
                {
                    unit.Mana -= mana;
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike the other spells, this one stops the unit itself on low mana, because
        /// AnimateAction leaves Rain of Fire running. Each cast costs 50 and drops four fireballs.
        /// </summary>
        private static bool w_CastRainOfFire(s_Unit unit, bool arg)
        {
            if (unit.Mana < 50)
            {
                unit.w_SetActionToDo(e_Action.e_Action_Stop);
                return false;
            }
            if (!arg)
            {
                return true;
            }
            unit.Mana -= 50;
            // The indices 0 to 3 must follow this order, because each call checks only the targets
            // chosen by lower indices.
            w_SendFirball(unit, 0);
            w_SendFirball(unit, 1);
            w_SendFirball(unit, 2);
            w_SendFirball(unit, 3);
            return true;
        }

        private static bool w_CastCloudOfPosion(s_Unit unit, bool arg)
        {
            if (unit.Mana < 50)
            {
                return false;
            }

            if (!arg)
            {
                return true;
            }

            unit.Mana -= 50;
            w_PutPoision(unit);
            return true;
        }
        /// <summary>
        /// Scratch storage for the landing points chosen in the current Rain of Fire volley. Each
        /// w_SendFirball call writes its own slot after comparing with the earlier slots.
        /// </summary>
        private static WinWar.Core.Point[] V_FIREBALL_TARGETS = {
            new WinWar.Core.Point(),
            new WinWar.Core.Point(),
            new WinWar.Core.Point(),
            new WinWar.Core.Point(),
        };
        
        /// <summary>
        /// Silently does nothing when no bullet is free, so a volley may have fewer than four
        /// fireballs. The fireball is first placed on the target tile centre, then moved to a
        /// random point on a 16-pixel grid. It rerolls until no earlier fireball of this volley has
        /// that point.
        /// </summary>
        private static void w_SendFirball(s_Unit caster, int index)
        {
            var bullet = BulletsContainer.w_FindFreeBullet();
            if (bullet == null)
            {
                return;
            }

            bullet.Type = e_Bullets.e_Bullets_Fireball2;
            bullet.Damage = 32;
            bullet.LifeTime = 512;
            w_ProcessAreaMagic(caster, bullet);

            short x = bullet.PosX;
            short y = bullet.PosY;
            int posX = 0;
            int posY = 0;
            bool reroll = true;
            while (reroll)
            {
                // (r & 7) * 16 - 32 gives one of eight offsets from -32 to +80 in steps of 16. For
                // example, 0 gives -32 and 7 gives +80, so the spread is not centred on the tile.
                posX = x + ((GameProc.w_Random(1) & 7) * 16 - 32);
                posY = y + ((GameProc.w_Random(1) & 7) * 16 - 32);
                reroll = false;
                for (int i = 0; i < index; i++)
                {
                    if (V_FIREBALL_TARGETS[i].X == posX && V_FIREBALL_TARGETS[i].Y == posY)
                    {
                        reroll = true;
                        break;
                    }
                }
            }
            V_FIREBALL_TARGETS[index].X = (short)posX;
            V_FIREBALL_TARGETS[index].Y = (short)posY;
            bullet.PosX = (short)posX;
            bullet.PosY = (short)posY;
            bullet.TargetX = bullet.PosX;
            bullet.TargetY = bullet.PosY;
            // The fireball starts 120 pixels above the point recorded as its target.
            bullet.PosY -= 120;
            bullet.field_18 = 0;
        }
        
        /// <summary>
        /// Places one poison bullet with damage 5 and lifetime 25 on the centre of the caster's
        /// target tile. Nothing happens when no bullet is free.
        /// </summary>
        private static void w_PutPoision(s_Unit unit)
        {
            var bullet = BulletsContainer.w_FindFreeBullet();
            if (bullet == null)
            {
                return;
            }
            bullet.Type = e_Bullets.e_Bullets_Poision;
            bullet.Damage = 5;
            bullet.LifeTime = 25;
            w_ProcessAreaMagic(unit, bullet);

        }
        
        /// <summary>
        /// Shared bullet setup for area spells. The bullet is activated at the target tile centre
        /// (tile*16+8), with its own position as its target, no target object, and the caster
        /// recorded as attacker. Its speed is set from the first bullet speed entry.
        /// </summary>
        private static void w_ProcessAreaMagic(s_Unit unit, s_Bullet bullet)
        {
            bullet.Flags = BulletFlags.Active;
            bullet.Action = e_BulletAction.e_BulletAction_Empty;
            bullet.PosX = (short)(unit.TargetX * 16 + 8);
            bullet.PosY = (short)(unit.TargetY * 16 + 8);
            bullet.Direction = 0;
            bullet.SpriteOffset = 0;
            bullet.Target = null;
            bullet.TargetX = bullet.PosX;
            bullet.TargetY = bullet.PosY;
            bullet.Attacker = unit;
            SpritesAnimation.w_ProcessBulletSpeed(bullet, BulletStats.V_BULLET_SPEED[0]);
        }
    }
}
