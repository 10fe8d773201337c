/*
 * Checks the runtime conversions in Enterprise.Reflection: long to int, numeric text to int and
 * decimal, an integer to an enum member, and text to DateTimeOffset. It also checks one dynamic
 * arithmetic operation.
 */
using System;
using Enterprise.Reflection;
using Xunit;

namespace Tests.Enterprise
{
    public class DynamicCastTests
    {
        [Fact]
        public void OpenCastConvertsThroughThePrimitiveOfEachType()
        {
            Assert.Equal(5, DynamicCast.OpenCast(5L, typeof(int)));
            Assert.Equal(12, DynamicCast.OpenCast("12", typeof(int)));
            // The integer 3 becomes DayOfWeek.Wednesday because that member's underlying value is
            // 3.
            Assert.Equal(DayOfWeek.Wednesday, DynamicCast.OpenCast(3, typeof(DayOfWeek)));
            Assert.Equal(12.5m, DynamicCast.Get(typeof(decimal)).ImplicitCast("12.5"));
            // Int16 arithmetic follows C# promotion, so two shorts add up to an int.
            Assert.Equal(5, DynamicOperation.Perform((short)2, BinaryOperationType.Add, (short)3));
        }

        [Fact]
        public void DateTimeOffsetCastKeepsTheOffset()
        {
            var result = DynamicCast.Get(typeof(DateTimeOffset)).ImplicitCast("2024-05-01T10:00:00+02:00");

            var value = Assert.IsType<DateTimeOffset>(result);
            // The parsed value keeps its +02:00 offset and is not shifted to local or universal
            // time.
            Assert.Equal(TimeSpan.FromHours(2), value.Offset);
        }
    }
}
