/*
 * Names three numbered trial stages and a final Expired value.
 */
namespace Portable.Dtos.Subscription.Trials;

public enum TrialStage
{
    Stage1,
    Stage2,
    Stage3,
    Expired,
}
