/*
 * Vehicle capacity options where Order values, not declaration order, rank the entries: Car is
 * declared last (value 5) yet has Order 10, ranking it between Default (Order 0) and
 * CapacityOverOneTonne (Order 20). Description holds each option's label.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Deductions
{
    public enum VehicleCapacity
    {
        [Order(0)]
        [Description("Select an option")]
        Default,
        [Order(20)]
        [Description("Carrying capacity over 1 tonne")]
        CapacityOverOneTonne,
        [Order(30)]
        [Description("Carry more than 9 passengers")]
        CarryMoreThan9Passengers,
        [Order(40)]
        [Description("Short-term hire vehicle")]
        ShortTermHireVehicle,
        [Order(50)]
        [Description("Motorcycle")]
        Motorcycle,
        [Order(10)]
        [Description("Car")]
        Car
    }
}
