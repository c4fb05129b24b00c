/*
 * The main gameplay state. Each frame it handles the music volume, refreshes the HUD text, updates
 * the level and the world objects, then advances a linear quest script. Quest progress is a single
 * integer step. Each step polls triggers and NPCs in the current level's "specialTriggers" and
 * "npcs" lists. When its condition is met, it unlocks later triggers, changes NPC states, rewrites
 * the quest banner and moves to the next step. The static level manager and world list are exposed
 * to other code and are rebuilt by Reset, which runs from the constructor and on F12.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CrackGine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

public class PlayingState : IGameLoopObject {

    /// <summary>
    /// Recreated by every Reset. While it is visible, the health counter is hidden.
    /// </summary>
    public static MinimapOverlay minimap;

    public static LevelManager levelManager;

    public static LevelManager LevelManager {
        get { return PlayingState.levelManager; }
    }

    /// <summary>
    /// Holds the player, crosshair, HUD texts and overlays. Reset replaces it with a fresh list.
    /// </summary>
    private static GameObjectList gameWorld;

    public static GameObjectList GameWorld {
        get { return PlayingState.gameWorld; }
    }

    /// <summary>
    /// Quest step. It runs 0 to 15, then jumps to 80 and counts up to 86. No branch handles 86, so
    /// the quest script goes idle there.
    /// </summary>
    private int curQuest;

    private TextGameObject ammoCounter, healthCounter, questText;

    private Player player;

    /// <summary>
    /// Filled in by StartMinigame from the game state manager.
    /// </summary>
    private MusicState minigame;

    //timer for other stuff
    private double gfTimer;

    public PlayingState() {

        Reset();
    }

    public void Update(GameTime gameTime) {

        // While music is on, the volume rises by 0.01 per frame up to 1, so from 0 it reaches full
        // volume after 100 frames.
        if(TestGame.Music) {
            MediaPlayer.Volume += 0.01f;
            MediaPlayer.Volume = Math.Min(MediaPlayer.Volume, 1);
        }

        // F1 flips the music flag. Turning music off mutes at once, and turning it on jumps
        // straight to full volume.
        if(BaseGame.InputManager.KeyPressed(Keys.F1)) {
            if(TestGame.Music) MediaPlayer.Volume = 0;
            else if(!TestGame.Music) MediaPlayer.Volume = 1;

            TestGame.Music = !TestGame.Music;
        }

        // The gun name is shown in upper case. Only ranged guns append ": <ammo> <ammo name>".
        this.ammoCounter.Text = player.CurrentGun.Name.ToUpper();

        if(!player.CurrentGun.IsMelee) {
            ammoCounter.Text += ": " + player.CurrentGun.Ammo + " " + player.CurrentGun.AmmoName;
        }
        // The origin is reset to half the new text size on every frame so the changing text stays
        // centred on its fixed position.
        this.ammoCounter.Origin = ammoCounter.TextSize / 2;

        this.healthCounter.Text = "Health: " + Math.Round(player.Health);
        healthCounter.Origin = healthCounter.TextSize / 2;

        // The minimap and the health counter never show together.
        healthCounter.Visible = !minimap.Visible;

        levelManager.Update(gameTime);
        gameWorld.Update(gameTime);

        // F12 deletes the save and rebuilds everything. Reset puts curQuest back to 0, so the
        // UpdateQuest call below already works on the new world.
        if(BaseGame.InputManager.KeyPressed(Keys.F12)) {
            SaveHelper.DestroySave();
            Reset();
        }

        UpdateQuest(gameTime);
    }

    public void Draw(SpriteBatch spriteBatch, GameTime gameTime) {
        levelManager.Draw(spriteBatch, gameTime);
        gameWorld.Draw(spriteBatch, gameTime);
    }

    /// <summary>
    /// Runs one step per call, and each step checks only its own condition. It expects the current
    /// level's world to contain the "specialTriggers" and "npcs" lists.
    /// </summary>
    public void UpdateQuest(GameTime gameTime) {
        DialogueOverlay dialogue = (GameWorld.Find("dialogue_overlay") as DialogueOverlay);

        GameObjectList triggers = (LevelManager.CurrentLevel.LevelWorld.Find("specialTriggers") as GameObjectList);
        GameObjectList npcs = (LevelManager.CurrentLevel.LevelWorld.Find("npcs") as GameObjectList);

        if(curQuest == 0) {
            // Step 0: reading the note opens the "out" trigger.
            if(TriggerCheck("note")) {
                UnlockTrigger("out");
                SetQuestText("Go outside");

                curQuest++;
            }
        } else if(curQuest == 1) {
            if(TriggerCheck("firststep")) {
                curQuest++;
                SetQuestText("Ask people about Grand Fono");
            }
        } else if(curQuest == 2) { //Ask people about grand fono
            bool end = true;
            // Step 2 checks person1 to person3. Talking to one sets it Standing. The step ends
            // when none is still QuestWaiting. A missing NPC reports None, so it does not block
            // progress.
            for(int i = 0; i < 3; i++) {
                if(TriggerCheck("person" + (i + 1) + "talk")) {
                    SetNPCState("person" + (i + 1), NPCState.Standing);
                }

                if(GetNPCState("person" + (i + 1)) == NPCState.QuestWaiting) end = false;
            }

            if(end) {

                UnlockTrigger("squaremusician");
                SetNPCState("musician", NPCState.QuestWaiting);
                SetQuestText("Ask the street musician about Grand Fono");

                curQuest++;
            }

        } else if(curQuest == 3) { //asked musician and started minigame 
            // "win" is checked before the musician so a win fires only after the musician trigger
            // has unlocked it.
            if(TriggerCheck("win")) {
                SetQuestText("Go to the park");
                curQuest++;
            }

            // Waits until the musician's dialogue is in the Waiting state. The trigger is then
            // locked so the minigame starts only once, and "win" is unlocked to catch its result.
            if(TriggerCheck("squaremusician") && dialogue.State == MoveState.Waiting) {
                GetTrigger("squaremusician").Locked = true;
                UnlockTrigger("win");
                SetNPCState("musician", NPCState.Standing);
                StartMinigame("Content/MusicLevels/Music_1.txt");
            }
        } else if(curQuest == 4) { //reached the park
            if(TriggerCheck("InPark")) {
                SetQuestText("Find the building");
                curQuest++;
            }
        } else if(curQuest == 5) { //went into building
            if(TriggerCheck("InParkBuilding")) {
                SetQuestText("Find Grand Fono");
                curQuest++;
            }
        } else if(curQuest == 6) { //reached random bush
            if(TriggerCheck("randomdialogue")) {
                SetQuestText("Find Johny in the Park");
                SetNPCState("randomdude", NPCState.Standing);

                curQuest++;
            }
        } else if(curQuest == 7) { //met up with parkmusician
            // Unlocking on every frame is harmless because UnlockTrigger only clears the lock.
            UnlockTrigger("parkmusicdialogue");
            if(TriggerCheck("parkmusicdialogue") && dialogue.State == MoveState.Waiting) {

                GetTrigger("parkmusicdialogue").Locked = true;
                StartMinigame("Content/MusicLevels/Music_2.txt");

                curQuest++;
            }
        } else if(curQuest == 8) {
            SetNPCState("parkmusician", NPCState.Standing);
            UnlockTrigger("parkwin");
            SetQuestText("Go to the graveyard");

            curQuest++;
        } else if(curQuest == 9) {
            UnlockTrigger("toGraveyard");

            if(TriggerCheck("inGraveyard")) {
                SetQuestText("Kill the gangsters");

                curQuest++;
            }
        } else if(curQuest == 10) {
            bool end = true;
            // Every NPC in the level except "pastor" must be Dead or ReallyDead before the
            // pastor's trigger counts.
            foreach(NPC npc in npcs.List) {
                if(npc.State != NPCState.Dead && npc.State != NPCState.ReallyDead && npc.ID != "pastor") end = false;
            }

            if(TriggerCheck("pastortalk") && end) {
                SetQuestText("Go to the mall");
                SetNPCState("pastor", NPCState.Standing);

                curQuest++;
            }
        } else if(curQuest == 11) {
            UnlockTrigger("toMall");

            if(TriggerCheck("inMall")) {
                SetQuestText("Find the shop");

                curQuest++;
            }
        } else if(curQuest == 12) {
            if(TriggerCheck("inShop")) {
                SetQuestText("Find out about Grand Fono");

                curQuest++;
            }
        } else if(curQuest == 13) {
            if(TriggerCheck("scared")) {
                UnlockTrigger("toStorage");
                SetNPCState("scareddude", NPCState.Standing);

                SetQuestText("Go to storage room");

                curQuest++;
            }
        } else if(curQuest == 14) {
            if(TriggerCheck("inStorage")) {
                SetQuestText("Kill Piccolo Fono");

                curQuest++;
            }
        } else if(curQuest == 15) {
            // Killing Piccolo Fono skips steps 16 to 79 and jumps straight to 80.
            if(GetNPCState("pf") == NPCState.Dead || GetNPCState("pf") == NPCState.ReallyDead) {
                dialogue.SetDialogue("Dialogues/Storage/kill.txt");
                SetQuestText("Go to the RLD");

                curQuest = 80;
            }
        } else if(curQuest == 80) {
            UnlockTrigger("toRLD");

            if(TriggerCheck("findgirl")) {
                SetQuestText("Find Nimfadora");

                curQuest++;
            }
        } else if(curQuest == 81) {
            if(TriggerCheck("FoundHer")) {
                SetQuestText("Go to the suburbs");
                SetNPCState("nimfadora", NPCState.Standing);

                curQuest++;
            }
        } else if(curQuest == 82) {
            if(TriggerCheck("InSubs")) {
                SetQuestText("Find Grand Fono's home");

                curQuest++;
            }
        } else if(curQuest == 83) {
            if(TriggerCheck("grandfonohome")) {
                SetQuestText("Find Grand Fono");

                curQuest++;
            }
        } else if(curQuest == 84) {

            if(TriggerCheck("getready")) {
                // The player is saved just before the boss fight starts.
                player.SavePlayer();
                SetQuestText("Murder Grand Fono");

                SetNPCState("gf", NPCState.Attacking);

                curQuest++;
            }
        } else if(curQuest == 85) {

            NPC gfg = GetNPC("gf");

            // Accumulates only while step 85 is active.
            gfTimer += gameTime.ElapsedGameTime.TotalSeconds;

            // If "gf" cannot be found, the timer keeps growing and the step never advances. When
            // gf appears, the first check swaps the weapon at once.
            if(gfg != null) {

                // Once more than 7 seconds have built up, the timer restarts and gf gets a random
                // weapon.
                if(gfTimer > 7) {
                    gfTimer = 0;

                    string weapon;

                    // Next(7) yields 0 to 6, so each of the seven weapons is equally likely. The
                    // default branch only satisfies definite assignment.
                    switch(BaseGame.Random.Next(7)) {
                        case 0:
                            weapon = "pistol";
                            break;
                        case 1:
                            weapon = "machinegun";
                            break;
                        case 2:
                            weapon = "smg";
                            break;
                        case 3:
                            weapon = "bazooka";
                            break;
                        case 4:
                            weapon = "superbazooka";
                            break;
                        case 5:
                            weapon = "grenadelauncher";
                            break;
                        case 6:
                            weapon = "shotgun";
                            break;

                        default: weapon = "pistol"; break;
                    }

                    gfg.SetWeapon(weapon);

                }


                if(GetNPCState("gf") == NPCState.Dead || GetNPCState("gf") == NPCState.ReallyDead) {
                    dialogue.SetDialogue("Dialogues/GF/kill.txt");
                    SetQuestText("GG! Press F12 to restart or just keep exploring!");
                    // Moves to 86, where no branch exists, so the quest ends here.
                    curQuest++;
                }
            }

        }
    }

    /// <summary>
    /// Returns true only if the trigger exists, has fired and is not locked. A missing id gives
    /// false.
    /// </summary>
    public bool TriggerCheck(string id) {
        Trigger t = GetTrigger(id);
        if(t != null) {
            if(t.WasTriggered && !t.Locked) return true;
        }

        return false;
    }

    /// <summary>
    /// A missing id is ignored. Calling it repeatedly has the same effect as calling it once.
    /// </summary>
    public void UnlockTrigger(string id) {
        Trigger t = GetTrigger(id);
        if(t != null) {
            t.Locked = false;
        }
    }

    /// <summary>
    /// Searches the current level's "specialTriggers" list. It returns null when the id is absent
    /// or the object is not a Trigger.
    /// </summary>
    public Trigger GetTrigger(string id) {
        GameObjectList lw = (LevelManager.CurrentLevel.LevelWorld.Find("specialTriggers") as GameObjectList);

        return (lw.Find(id) as Trigger);
    }

    public NPC GetNPC(string id) {
        GameObjectList lw = (LevelManager.CurrentLevel.LevelWorld.Find("npcs") as GameObjectList);
        return (lw.Find(id) as NPC);
    }

    /// <summary>
    /// Returns NPCState.None for an absent NPC, so state comparisons on missing NPCs fail quietly.
    /// </summary>
    public NPCState GetNPCState(string id) {
        NPC npc = GetNPC(id);
        if(npc == null) return NPCState.None;
        return npc.State;
    }

    /// <summary>
    /// Does nothing when the NPC is absent.
    /// </summary>
    public void SetNPCState(string id, NPCState state) {
        NPC npc = GetNPC(id);
        if(npc == null) return;
        npc.State = state;
    }

    /// <summary>
    /// Prefixes "Quest: " and recentres the text on its position.
    /// </summary>
    public void SetQuestText(string text) {
        this.questText.Text = "Quest: " + text;
        questText.Origin = questText.TextSize / 2;
    }

    /// <summary>
    /// The shared MusicState is reset before the level file is loaded. Switching the current state
    /// afterwards hands the following frames to the minigame.
    /// </summary>
    public void StartMinigame(string file) {
        this.minigame = (BaseGame.GameStateManager.FindGameState("MusicState") as MusicState);

        minigame.Reset();
        minigame.LoadLevel(file);
        BaseGame.GameStateManager.SetCurrentGameState("MusicState");
    }

    /// <summary>
    /// Order matters here: the player must exist before the ammo and health texts, which read its
    /// gun and health. The static minimap, world and level manager are all replaced.
    /// </summary>
    public void Reset() {

        minimap = new MinimapOverlay();

        gameWorld = new GameObjectList("", 0);
        levelManager = new LevelManager();
        levelManager.LoadLevel("Levels/home.tmx");

        // Spawn point in the home level.
        player = new Player(new Vector2(240, 304));
        gameWorld.Add(player);

        Crosshair ch = new Crosshair();
        gameWorld.Add(ch);

        curQuest = 0;

        gameWorld.Add(minimap);

        // This initial text is overwritten on the first Update with the upper-case format and the
        // gun's own ammo name.
        this.ammoCounter = new TextGameObject("Fonts/PixelFont", player.CurrentGun.Name + ": " + player.CurrentGun.Ammo + " bullets", "", 0.02f);
        this.ammoCounter.TextColor = Color.White;
        // Centred horizontally 50 pixels above the bottom edge. Health sits 50 pixels from the top
        // and the quest text 100 pixels from the top.
        this.ammoCounter.Position = new Vector2(BaseGame.Screen.X / 2, BaseGame.Screen.Y - 50);
        ammoCounter.Origin = ammoCounter.TextSize / 2;
        gameWorld.Add(ammoCounter);

        this.healthCounter = new TextGameObject("Fonts/PixelFont", "Health: " + player.Health, "", 0.02f);
        this.healthCounter.TextColor = Color.White;
        this.healthCounter.Position = new Vector2(BaseGame.Screen.X / 2, 50);
        healthCounter.Origin = healthCounter.TextSize / 2;
        gameWorld.Add(healthCounter);

        // Stays empty until the first SetQuestText, which happens when step 0 completes.
        this.questText = new TextGameObject("Fonts/PixelFont", "", "quest", 0.02f);
        this.questText.TextColor = Color.White;
        this.questText.Position = new Vector2(BaseGame.Screen.X / 2, 100);
        questText.Origin = questText.TextSize / 2;
        questText.Visible = true;
        gameWorld.Add(questText);

        DialogueOverlay go = new DialogueOverlay();
        gameWorld.Add(go);

        WorldOverlay wo = new WorldOverlay();
        gameWorld.Add(wo);

    }
}
