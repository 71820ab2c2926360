/*
 * Has no members, so an instance carries nothing beyond its type.
 */
namespace Portable.Dtos.Subscription;

public class SubscriptionCheckoutDto
{
}
