/*
 * Attribute that carries an integer order in a readonly field, fixed once the constructor runs.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class OrderAttribute : Attribute
    {
        public readonly int Order;

        public OrderAttribute(int order)
        {
            Order = order;
        }
    }
}
