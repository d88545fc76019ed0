/*
 * Carries no data; PremiumRewardController raises it after granting a premium reward.
 */
using System;

public class RewardEvent : EventArgs
{
}
