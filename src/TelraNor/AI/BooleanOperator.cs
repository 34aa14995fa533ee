/*
 * How BrainDecisionGroup folds a decision into the running result: NONE replaces it, AND and OR
 * combine with it.
 */
namespace TelraNor.AI
{
    public enum BooleanOperator
    {
        NONE,
        AND,
        OR
    }
}
