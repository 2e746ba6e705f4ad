/*
 * Drives the big button through the bot in two modes. Both steps pick the first rule in the button
 * rule set whose queries all pass. A Press rule means a single select. Otherwise the bot presses
 * and holds, waits until the button reports that it is held, picks the first passing hold rule,
 * and polls that rule's solution method every frame to decide when to release. The strike step
 * inverts the choice: it presses briefly where a hold is required, holds where a press is
 * required, and releases on the opposite result of the hold rule.
 */
using Assets.Scripts.Rules;
using Assets.Scripts.Missions;
using UnityEngine;
using System.Linq;
using System.Collections;
using log4net;

namespace Assets.Scripts.AutomatedTesting.Solvers
{
    public class BigButtonSolver : AbstractSolver
    {
        protected static ILog logger = LogManager.GetLogger(typeof(BigButtonSolver));

        public BigButtonSolver(DefuseBot bot) : base(bot, ComponentTypeEnum.BigButton) { }

        public override bool IsReadyToBeSolved(BombComponent component)
        {
            // There is no readiness condition; this solver may act on the button at any time.
            return true;
        }

        public override bool CanBeInterrupted()
        {
            // While we are holding the bigbutton, we really shouldn't change what we are doing. That would become complicated quickly.
            return false;
        }

        public override IEnumerator PerformSolveStep(BombComponent component)
        {
            ButtonComponent button = (ButtonComponent)component;
            ButtonRuleSet ruleSet = RuleManager.Instance.ButtonRuleSet;
            Rule rule = null;
            // Rules are tested in list order and the first whose every query returns true wins. A
            // rule with no queries passes at once, and a failing query stops the checks for that
            // rule.
            foreach (Rule testRule in ruleSet.RuleList)
            {
                bool passed = true;
                foreach (Query query in testRule.Queries)
                {
                    if (!query.Property.QueryFunc(button, query.Args))
                    {
                        passed = false;
                        break;
                    }
                }
                if (passed)
                {
                    rule = testRule;
                    break;
                }
            }
            if (rule == null)
            {
                logger.Error("Could not find a Rule that passes for BigButton!");
            }

            Solution sln = rule.Solution;
            if (sln == ButtonSolutions.Press)
            {
                // A press step ends after the one select, with no wait for the component to report
                // solved.
                yield return defuseBot.Select();
            }
            else
            {
                // For Hold, we need to wait until our stop condition is hit
                yield return defuseBot.SelectAndHold();
                // Hold rules are matched only after the button reports that it is held.
                while (!button.IsHolding)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Find our HOLD ruleset
                Rule holdRule = null;
                // Same first-match search as above, run over the hold rule list.
                foreach (Rule testRule in ruleSet.HoldRuleList)
                {
                    bool passed = true;
                    foreach (Query query in testRule.Queries)
                    {
                        if (!query.Property.QueryFunc(button, query.Args))
                        {
                            passed = false;
                            break;
                        }
                    }
                    if (passed)
                    {
                        holdRule = testRule;
                        break;
                    }
                }
                if (holdRule == null)
                {
                    logger.Error("Could not find a Rule that passes for releasing a held BigButton!");
                }

                // The hold rule is picked once, but its solution method runs again each frame with
                // null arguments. A result of 0 triggers a release and anything else waits a
                // frame. The loop ends only when the component reports solved.
                while (!component.IsSolved)
                {
                    if ((int)holdRule.Solution.SolutionMethod(component,
                            null) == 0)
                    {
                        yield return defuseBot.ReleaseHeldSelection();
                    }
                    else
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
        }


        public override IEnumerator PerformStrikeStep(BombComponent component)
        {
            ButtonComponent button = (ButtonComponent)component;
            ButtonRuleSet ruleSet = RuleManager.Instance.ButtonRuleSet;
            Rule rule = null;
            // Same first-match rule search as the solve step.
            foreach (Rule testRule in ruleSet.RuleList)
            {
                bool passed = true;
                foreach (Query query in testRule.Queries)
                {
                    if (!query.Property.QueryFunc(button, query.Args))
                    {
                        passed = false;
                        break;
                    }
                }
                if (passed)
                {
                    rule = testRule;
                    break;
                }
            }
            if (rule == null)
            {
                logger.Error("Could not find a Rule that passes for BigButton!");
            }

            Solution sln = rule.Solution;
            // If our solution is currently pressing, we will have to hold to strike, otherwise we can just press
            if (sln != ButtonSolutions.Press)
            {
                yield return defuseBot.Select();
            }
            else
            {
                // For Hold, we need to wait until our stop condition is hit
                yield return defuseBot.SelectAndHold();
                while (!button.IsHolding)
                {
                    yield return new WaitForEndOfFrame();
                }
                // Find our HOLD ruleset
                Rule holdRule = null;
                foreach (Rule testRule in ruleSet.HoldRuleList)
                {
                    bool passed = true;
                    foreach (Query query in testRule.Queries)
                    {
                        if (!query.Property.QueryFunc(button, query.Args))
                        {
                            passed = false;
                            break;
                        }
                    }
                    if (passed)
                    {
                        holdRule = testRule;
                        break;
                    }
                }
                if (holdRule == null)
                {
                    logger.Error("Could not find a Rule that passes for releasing a held BigButton!");
                }

                // The strike step finishes when the bomb's strike count changes from the value
                // saved here, not when the component is solved.
                int numStrikes = component.Bomb.NumStrikes;
                while (component.Bomb.NumStrikes == numStrikes)
                {
                    // Releases on a result of 1, where the solve step releases on 0.
                    if ((int)holdRule.Solution.SolutionMethod(component, null) == 1)
                    {
                        yield return defuseBot.ReleaseHeldSelection();
                    }
                    else
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
        }

        public override bool CanCauseStrike(BombComponent component)
        {
            // Press-rule buttons need a hold to strike, so they are reported the same as hold-rule
            // buttons, which can always strike.
            // If our solution is currently pressing, we will have to hold to strike, so a strike can currently be caused
            return true;
        }
    }
}
