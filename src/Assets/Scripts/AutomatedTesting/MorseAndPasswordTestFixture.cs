/*
 * Builds custom missions that hold only Morse and Password modules and checks that each one is
 * defused with no strikes, across ten seeds. GetTestCases adds ten cases that call
 * TestPassCustomMission through reflection, each passing its loop index as the seed, and then
 * appends the cases the base class returns. Setup and Teardown return the bot to the setup room
 * around the tests. Each case waits for Gameplay, solves the bomb, then waits for PostGame before
 * checking the result.
 */
using Assets.Scripts.Records;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Missions;

namespace Assets.Scripts.AutomatedTesting
{
    public class MorseAndPasswordTestFixture : TestFixture
    {
        public MorseAndPasswordTestFixture() : base()
        {
        }

        [Setup]
        public IEnumerator GoToSetupRoom()
        {
            yield return defuseBot.GoToSetupRoom();
        }

        public override List<TestCase> GetTestCases()
        {
            var testCases = new List<TestCase>();
            // The method is looked up by name, so renaming TestPassCustomMission makes GetMethod
            // return null.
            var methodInfo = this.GetType().GetMethod("TestPassCustomMission");
            // Seeds run from 0 through 9, and each index becomes the int argument of one case.
            for (var i = 0; i < 10; i++)
            {
                testCases.Add(new TestCase
                {
                    MethodInfo = methodInfo,
                    Arg = i
                });
            }
            // The base cases come after the ten seeded ones in the returned list.
            testCases.AddRange(base.GetTestCases());
            return testCases;
        }

        // Test passes repeatedly for many seeds.
        public IEnumerator TestPassCustomMission(int seed)
        {
            SceneManager sceneManager = SceneManager.Instance;
            // The mission is started through SceneManager rather than the bot and is not yielded,
            // so the wait for Gameplay below is what holds the test until the round begins.
            sceneManager.StartCustomMission(new Mission
            {
                GeneratorSetting = new GeneratorSetting
                {
                    ComponentPools = new List<ComponentPool>
                {
                    new ComponentPool
                    {
                        // The two pools of five give ten modules in total, five Morse and five
                        // Password, with no mod types.
                        Count = 5,
                        ComponentTypes = new List<ComponentTypeEnum> { ComponentTypeEnum.Morse },
                        ModTypes = new List<string>
                        {
                        }
                    },
                    new ComponentPool
                    {
                        Count = 5,
                        ComponentTypes = new List<ComponentTypeEnum> { ComponentTypeEnum.Password },
                        ModTypes = new List<string>
                        {
                        }
                    },
                },
                    TimeLimit = 300f,
                }
            }, seed);

            yield return defuseBot.WaitForState(SceneManager.State.Gameplay);
            yield return defuseBot.SolveBomb();
            yield return defuseBot.WaitForState(SceneManager.State.PostGame);

            TestCheck.RoundResult(GameResultEnum.Defused);
            TestCheck.NumStrikes(0);
        }

        [Teardown]
        public IEnumerator Teardown()
        {
            yield return defuseBot.GoToSetupRoom();
        }
    }
}
