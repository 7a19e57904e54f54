/*
 * Tests the hero's walking. Each test spawns a walker named YoungJoe, starts level 1, then presses
 * keys or calls the scripted-move methods while stepping the engine. The results are read from the
 * Animator's Speed, its flags and its triggers. The constructor's short play lets every component
 * start before a test begins.
 */
using DorvoTec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MovementTests : SceneTest
    {
        readonly AutoMovement joe;
        readonly MovementController mover;
        readonly Animator animator;

        public MovementTests()
        {
            joe = Walker("YoungJoe", "Player");
            mover = joe.GetComponent<MovementController>();
            animator = joe.GetComponent<Animator>();
            CoreManager.OnStartLevel(1, 1);
            Play(0.1f);
        }

        float Speed { get { return animator.GetFloat("Speed"); } }

        [Fact]
        public void HorizontalInput_WalksTurnsClimbsAndAWallStopsTheHero()
        {
            Input.Press(KeyCode.D);
            Play(1f);
            // Holding D for a second settles the walk speed at 0.7 and leaves the hero facing
            // right.
            Assert.Equal(0.7f, Speed, 3);
            Assert.True(mover.IsTurnedRight());

            Input.Release(KeyCode.D);
            Input.Press(KeyCode.A);
            // Two 0.02 s steps after switching from D to A are enough to set the Turn180 trigger.
            Engine.Step(0.02f);
            Engine.Step(0.02f);
            Assert.True(animator.IsTriggerSet("Turn180"));
            Play(1f);
            Assert.True(mover.IsTurnedLeft());
            Assert.Equal(0.7f, Speed, 3);

            // The stairs flags go straight into the animator's OnStairs and OnStairsUp.
            mover.SetOnStairs(true, false);
            Play(0.1f);
            Assert.True(animator.GetBool("OnStairs"));
            Assert.True(animator.GetBool("OnStairsUp"));

            // A WallL-tagged collider half a unit to the left stops the left-walking hero, and
            // Speed drops to 0 within 0.1 s.
            var wall = new GameObject("Wall") { tag = "WallL", layer = 18 }.AddComponent<BoxCollider>();
            wall.transform.position = new Vector3(-0.5f, 0f, 0f);
            Play(0.1f);
            Assert.Equal(0f, Speed);
            Input.Release(KeyCode.A);
        }

        [Fact]
        public void ScriptedMoves_IgnoreInputTurnWalkAndRun()
        {
            // With auto movement on, a held A neither moves nor turns the hero.
            joe.SetAutoMovement(true);
            Input.Press(KeyCode.A);
            Play(0.5f);
            Input.Release(KeyCode.A);
            Assert.Equal(0f, Speed);
            Assert.True(mover.IsTurnedRight());

            // A turn with withMove sets the Turn180 trigger and Moving in one step, and the hero
            // faces left within 0.5 s.
            joe.TurnLeftAI(withMove: true);
            Engine.Step(0.02f);
            Assert.True(animator.IsTriggerSet("Turn180"));
            Assert.True(animator.GetBool("Moving"));
            Play(0.5f);
            Assert.True(mover.IsTurnedLeft());

            joe.MoveOnAI();
            Play(2f);
            Assert.Equal(0.7f, Speed, 3);
            // Running raises Speed into 1.8–2 within 3 s. StopMovementImidiately clears Running
            // and brings Speed back to 0.
            joe.SetRunning(true);
            Play(3f);
            Assert.True(animator.GetBool("Running"));
            Assert.InRange(Speed, 1.8f, 2f);
            joe.StopMovementImidiately();
            Play(1f);
            Assert.False(animator.GetBool("Running"));
            Assert.Equal(0f, Speed);
        }
    }
}
