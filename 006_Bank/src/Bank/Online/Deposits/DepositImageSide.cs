/*
 * Image side flags. Both is -1, which sets every bit, including Front and Back.
 */
using System;

namespace Bank.Online.Deposits
{
    [Flags()]
    public enum DepositImageSide
    {
        Both = -1,

        None = 0,

        Front = 0x1,

        Back = 0x2,
    }
}
