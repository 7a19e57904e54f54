/*
 * Tests the mother NPC's step list and the handoff of head IK. BuildMother gives the mother three
 * steps: Sleep, Move to a door 5 units left, and PlayAnimation "Hide". The tests advance her
 * through SleepEnd, trigger contacts sent as messages and the animation-end behaviour, reading the
 * private current step by reflection. The last test checks that head IK turns on only in an
 * Event-tagged zone and turns off some seconds after the hide.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Step = AIController.Step;

namespace Game.Tests
{
    public class NpcAiTests : LevelTest
    {
        Animator animator;
        AIMother mother;
        Collider collider;

        void BuildMother()
        {
            var target = new GameObject("Door").transform;
            target.position = new Vector3(-5, 0, 0);
            // The steps are set before the object wakes, so its start already sees them. The
            // collider created here is the one passed to the trigger in the tests.
            mother = Spawn<AIMother>("Mother", m =>
            {
                m.gameObject.tag = "NPC";
                animator = m.gameObject.AddComponent<Animator>();
                collider = m.gameObject.AddComponent<BoxCollider>();
                Set(m, "m_Steps", new List<Step>
                {
                    new Step { type = Step.EStepType.Sleep },
                    new Step { type = Step.EStepType.Move, target = target },
                    new Step { type = Step.EStepType.PlayAnimation, trigger = "Hide" },
                });
            });
        }

        /// <summary>
        /// Reads AIController's private m_Step field by reflection, because the tests need the
        /// current step.
        /// </summary>
        Step.EStepType Current { get { return ((Step)typeof(AIController).GetField("m_Step", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(mother)).type; } }

        [Fact]
        public void Npc_SleepsWalksToTheTriggerPlaysItsAnimationAndEnds()
        {
            BuildMother();
            var trigger = Spawn<AIMovementTrigger>("MoveTrigger");
            Run(0.5f);
            // While she is sleeping, the mother neither walks nor has any speed.
            Assert.Equal(0f, animator.GetFloat("Speed"));
            Assert.False(animator.GetBool("Walk"));

            mother.SleepEnd();
            Assert.True(animator.GetBool("Walk"));
            Run(0.1f);
            Assert.Equal(1f, animator.GetFloat("Speed"));
            // The door at x = −5 lies straight to the left, so walking turns her to a yaw of 270°
            // at Speed 1.
            Assert.Equal(270f, mother.transform.eulerAngles.y, 3);

            // The message calls OnTriggerEnter directly, without physics. It ends the Move step at
            // once: Walk goes false and Hide is triggered.
            trigger.gameObject.SendMessage("OnTriggerEnter", collider);
            Assert.False(animator.GetBool("Walk"));
            Assert.True(animator.IsTriggerSet("Hide"));
            // The exit from the animation state finishes PlayAnimation and leaves her on End, with
            // no exception raised along the way.
            ScriptableObject.CreateInstance<AIAnimationEnd>().OnStateExit(animator, new AnimatorStateInfo(), 0);
            Assert.Equal(Step.EStepType.End, Current);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Npc_StepEndsOnlyTheStepItIsOn_AndOthersTriggersPassUnseen()
        {
            BuildMother();
            var trigger = Spawn<AIMovementTrigger>("MoveTrigger");
            var stranger = new GameObject("Joe").AddComponent<BoxCollider>();
            Run(0.1f);
            // While she is still asleep, a trigger contact and an animation end leave the step on
            // Sleep. After SleepEnd, another object's collider at the trigger leaves the Move
            // running.
            trigger.gameObject.SendMessage("OnTriggerEnter", collider);
            ScriptableObject.CreateInstance<AIAnimationEnd>().OnStateExit(animator, new AnimatorStateInfo(), 0);
            Assert.Equal(Step.EStepType.Sleep, Current);
            mother.SleepEnd();
            trigger.gameObject.SendMessage("OnTriggerEnter", stranger);
            Run(0.1f);
            Assert.Equal(Step.EStepType.Move, Current);
            Assert.True(animator.GetBool("Walk"));
        }

        [Fact]
        public void Npc_ReachingATriggerWithAnotherMoveNextWalksOn()
        {
            BuildMother();
            var steps = (List<Step>)typeof(AIController).GetField("m_Steps", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(mother);
            // A second Move to the same door, inserted after the first, makes reaching the trigger
            // start the next walk at once instead of the animation.
            steps.Insert(2, new Step { type = Step.EStepType.Move, target = steps[1].target });
            var trigger = Spawn<AIMovementTrigger>("MoveTrigger");
            Run(0.1f);
            mother.SleepEnd();
            trigger.gameObject.SendMessage("OnTriggerEnter", collider);
            Assert.Equal(Step.EStepType.Move, Current);
            Assert.True(animator.GetBool("Walk"));
        }

        [Fact]
        public void HeadIk_SwitchesOnInAnEventZoneAndOffAfterTheHideAnimation()
        {
            var joe = Spawn<Ik>("Joe");
            var mom = Spawn<MotherJoe>("Mother", m => { m.gameObject.AddComponent<Ik>(); m.obj = joe.gameObject; });
            var hider = Spawn<HideObjectAnim>("Bed", h => { h.obj_hide = new GameObject("Blanket"); h.obj_hide2 = new GameObject("Pillow"); h.hide2 = true; h.Joe = joe.gameObject; });
            Run(0.1f);
            // On start the bed hides its blanket.
            Assert.False(hider.obj_hide.activeSelf);
            // A zone without the Event tag leaves head IK off. The Event-tagged zone below
            // switches it on for both Joe and his mother.
            mom.gameObject.SendMessage("OnTriggerStay", new GameObject("Zone").AddComponent<BoxCollider>());
            Assert.False(joe.IkActivHead);
            var zone = new GameObject("Zone") { tag = "Event" }.AddComponent<BoxCollider>();
            mom.gameObject.SendMessage("OnTriggerStay", zone);
            Assert.True(joe.IkActivHead && mom.GetComponent<Ik>().IkActivHead);

            // HideObject shows the blanket and hides the pillow. Joe's head IK switches off
            // between 7.9 s and 8.1 s later.
            hider.HideObject();
            Assert.True(hider.obj_hide.activeSelf);
            Assert.False(hider.obj_hide2.activeSelf);
            Run(7.9f);
            Assert.False(joe.IkUnActivHead);
            Run(0.2f);
            Assert.True(joe.IkUnActivHead);
        }
    }
}
