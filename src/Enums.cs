// De manieren waarop iets kan bewegen.
public enum MoveState : int { Entering, Leaving, Standing, TextEntering, TextLeaving, Waiting }

// De states van een NPC.
public enum NPCState : int { None, Walking, Dead, ReallyDead, Attacking, Panic, Standing, QuestWaiting, AttackOnSight }

// De soorten NPC's.
public enum NPCType : int { Standard, Assassin, Fatty, Musician }

// De soorten particles.
enum ParticleType : int { Arc, Straight }

// De states van de speler.
public enum PlayerState : int { Walking, RunOver }
