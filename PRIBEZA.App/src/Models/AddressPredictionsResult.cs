/*
 * Holds the result of an address-prediction request. Each AddressPrediction pairs an id with an
 * address text. AddressPredictionsResult bundles those predictions with the request time and a
 * status.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PRIBEZA.App.Models
{
    public class AddressPrediction
    {
        public AddressPrediction(string id, string address)
        {
            Id = id;
            Address = address;
        }

        /// <summary>
        /// Address-only predictions get an empty id rather than null.
        /// </summary>
        public AddressPrediction(string address) : this(string.Empty, address) { }

        public string Id { get; set; }
        public string Address { get; set; }
    }

    public class AddressPredictionsResult
    {
        public AddressPredictionsResult(DateTime requestedAt, IEnumerable<AddressPrediction> predictions, AddressPredictionsStatus status)
        {
            RequestedAt = requestedAt;
            Predictions = predictions;
            Status = status;
        }

        /// <summary>
        /// Results built this way hold an empty list, so Predictions can be enumerated without a
        /// null check unless the setter later replaces it.
        /// </summary>
        public AddressPredictionsResult(DateTime requestedAt, AddressPredictionsStatus status) : this(requestedAt, new List<AddressPrediction>(), status) { }

        public DateTime RequestedAt { get; set; }
        public IEnumerable<AddressPrediction> Predictions { get; set; }
        public AddressPredictionsStatus Status { get; set; }
    }
}
