/*
 * Groups a financial year with its benchmark list, which is built only when Benchmarks.Value is
 * first read.
 */
using PRIBEZA.App.Common;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Rates
{
    public class IndustryBenchmarks
    {
        public FinancialYear Year { get; set; }

        public Lazy<List<IndustryBenchmark>> Benchmarks { get; set; }
    }
}
