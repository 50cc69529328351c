/*
 * Holds three fixed reference tables as static lists, each list entry tied to a financial-year
 * value from FinancialYear. The tables are tax-rate text for each residency category, withholding
 * coefficient rows grouped by schedule and scale, and per-BusinessCode benchmark ranges. The outer
 * lists are built when the class is first initialised. Each year's inner table sits behind a Lazy
 * factory, so its rows are allocated only on the first read of Value, and every later reader gets
 * that same list instance. Nothing here computes or validates anything, so every related number
 * must be kept consistent by hand, and a year without an entry has no table in that list.
 */
using PRIBEZA.App.Models.Rates;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Data
{
    using static PRIBEZA.App.Common.FinancialYear;
    using static PRIBEZA.App.Models.Rates.BusinessCode;

    /// <summary>
    /// Only static members exist, so callers read Rates.TaxRates, Rates.WitholdingSchedules and
    /// Rates.IndustryBenchmarks directly. Static field initialisers run in textual order during
    /// type initialisation, but none of the three lists refers to another, so reordering them
    /// changes nothing.
    /// </summary>
    public class Rates
    {
        /// <summary>
        /// static readonly fixes only the reference; the List itself and each built inner list stay
        /// mutable. An Add, Remove or edit made anywhere in the process is therefore seen by every
        /// other reader of this one shared instance. Entries run newest year first, FY2024 then
        /// FY2023, and the two years carry word-for-word the same text in all three categories.
        /// </summary>
        public static readonly List<TaxRates> TaxRates = new List<TaxRates>
        {
            new TaxRates()
            {
                // The rate descriptions are display strings that nothing here parses, so each base
                // amount has to equal the tax on all lower brackets by hand. Resident: 19c ×
                // (45,000 − 18,200) = 5,092; 5,092 + 32.5c × 75,000 = 29,467; 29,467 + 37c ×
                // 60,000 = 51,667. Foreign resident: 32.5c × 120,000 = 39,000, then 39,000 +
                // 22,200 = 61,200. Working holiday: 15% × 45,000 = 6,750, then 31,125 and 53,325.
                // For a resident on 50,000 the text gives 5,092 + 32.5c × 5,000 = 6,717. Changing
                // one threshold or rate means recomputing every later base.
                Year = FY2024,
                ResidentRates = new Lazy<List<TaxRate>>(() => new List<TaxRate>()
                {
                    new TaxRate("0 - $18,200", "Nil"),
                    new TaxRate("$18,201 - $45,000", "19c for each $1 over $18,200"),
                    new TaxRate("$45,001 - $120,000", "$5,092 plus 32.5c for each $1 over $45,000"),
                    new TaxRate("$120,001 - $180,000", "$29,467 plus 37c for each $1 over $120,000"),
                    new TaxRate("$180,001 and over", "$51,667 plus 45c for each $1 over $180,000")
                }),
                ForeignResidentRates = new Lazy<List<TaxRate>>(() => new List<TaxRate>()
                {
                    new TaxRate("0 - $120,000", "32.5c for each $1"),
                    new TaxRate("$120,001 - $180,000", "$39,000 plus 37c for each $1 over $120,000"),
                    new TaxRate("$180,001 and over", "$61,200 plus 45c for each $1 over $180,000")
                }),
                WorkingHolidayMakerRates = new Lazy<List<TaxRate>>(() => new List<TaxRate>()
                {
                    new TaxRate("0 - $45,000", "15%"),
                    new TaxRate("$45,001 - $120,000", "$6,750 plus 32.5c for each $1 over $45,000"),
                    new TaxRate("$120,001 - $180,000", "$31,125 plus 37c for each $1 over $120,000"),
                    new TaxRate("$180,001 and over", "$53,325 plus 45c for each $1 over $180,000")
                })
            },
            new TaxRates()
            {
                Year = FY2023,
                ResidentRates = new Lazy<List<TaxRate>>(() => new List<TaxRate>()
                {
                    new TaxRate("0 - $18,200", "Nil"),
                    new TaxRate("$18,201 - $45,000", "19c for each $1 over $18,200"),
                    new TaxRate("$45,001 - $120,000", "$5,092 plus 32.5c for each $1 over $45,000"),
                    new TaxRate("$120,001 - $180,000", "$29,467 plus 37c for each $1 over $120,000"),
                    new TaxRate("$180,001 and over", "$51,667 plus 45c for each $1 over $180,000")
                }),
                ForeignResidentRates = new Lazy<List<TaxRate>>(() => new List<TaxRate>()
                {
                    new TaxRate("0 - $120,000", "32.5c for each $1"),
                    new TaxRate("$120,001 - $180,000", "$39,000 plus 37c for each $1 over $120,000"),
                    new TaxRate("$180,001 and over", "$61,200 plus 45c for each $1 over $180,000")
                }),
                WorkingHolidayMakerRates = new Lazy<List<TaxRate>>(() => new List<TaxRate>()
                {
                    new TaxRate("0 - $45,000", "15%"),
                    new TaxRate("$45,001 - $120,000", "$6,750 plus 32.5c for each $1 over $45,000"),
                    new TaxRate("$120,001 - $180,000", "$31,125 plus 37c for each $1 over $120,000"),
                    new TaxRate("$180,001 and over", "$53,325 plus 45c for each $1 over $180,000")
                })
            }
        };

        /// <summary>
        /// Follows the same sharing rules as TaxRates: one static list, newest year first, with
        /// each year's schedules built on the first read of Schedules.Value. The nesting runs
        /// WitholdingSchedule, then WitholdingScale, then WitholdingCoefficients. Only the outer
        /// level is deferred, so all scales and coefficient rows of a year are created together
        /// when its factory runs. WitholdingSchedules is the model type's spelling and must be used
        /// as it stands.
        /// </summary>
        public static readonly List<WitholdingSchedules> WitholdingSchedules = new List<WitholdingSchedules>()
        {
            new WitholdingSchedules()
            {
                // FY2024 holds schedule 1 with scales 1, 2 and 4, and schedule 8 with scales 1 and
                // 2. Schedule 1's three scales here match FY2023's row for row, so schedule 8 is
                // the only part that differs between the two years.
                Year = FY2024,
                Schedules = new Lazy<List<WitholdingSchedule>>(() => new List<WitholdingSchedule>()
                {
                    new WitholdingSchedule
                    {
                        // Each coefficient row passes three decimal values to the
                        // WitholdingCoefficients constructor. In every list the first value climbs
                        // strictly from row to row, and the last row uses 999999m, the largest
                        // first value in the table. The rows carry no key other than their
                        // position, so an inserted row belongs between its neighbours by first
                        // value. Scale 2 below has nine rows, the first with 0.0000m in both later
                        // positions. Scale 4 has a single 999999m row whose third value is 0.0m.
                        Schedule = 1,
                        Scales = new List<WitholdingScale>()
                        {
                            new WitholdingScale
                            {
                                // Seven rows, with first values 88, 371, 515, 932, 1957, 3111 and
                                // 999999. The m suffix makes each value a System.Decimal, which
                                // keeps the scale it was written with: 0.1900m prints as 0.1900,
                                // and arithmetic on it is exact in base ten, unlike double. The
                                // 515 row's third value is negative, -1.9003m, and is stored as
                                // written. The first row repeats 0.1900m in both later positions.
                                Scale = 1,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(88m, 0.1900m, 0.1900m),
                                    new WitholdingCoefficients(371m, 0.2348m, 3.9639m),
                                    new WitholdingCoefficients(515m, 0.2190m, -1.9003m),
                                    new WitholdingCoefficients(932m, 0.3477m, 64.4297m),
                                    new WitholdingCoefficients(1957m, 0.3450m, 61.9132m),
                                    new WitholdingCoefficients(3111m, 0.3900m, 150.0093m),
                                    new WitholdingCoefficients(999999m, 0.4700m, 398.9324m)
                                }
                            },
                            new WitholdingScale
                            {
                                Scale = 2,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(359m, 0.0000m, 0.0000m),
                                    new WitholdingCoefficients(438m, 0.1900m, 68.3462m),
                                    new WitholdingCoefficients(548m, 0.2900m, 112.1942m),
                                    new WitholdingCoefficients(721m, 0.2100m, 68.3465m),
                                    new WitholdingCoefficients(865m, 0.2190m, 74.8369m),
                                    new WitholdingCoefficients(1282m, 0.3477m, 186.2119m),
                                    new WitholdingCoefficients(2307m, 0.3450m, 182.7504m),
                                    new WitholdingCoefficients(3461m, 0.3900m, 286.5965m),
                                    new WitholdingCoefficients(999999m, 0.4700m, 563.5196m)
                                }
                            },
                            new WitholdingScale
                            {
                                Scale = 4,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(999999m, 0.4700m, 0.0m)
                                }
                            }
                        }
                    },
                    new WitholdingSchedule
                    {
                        Schedule = 8,
                        Scales = new List<WitholdingScale>()
                        {
                            new WitholdingScale
                            {
                                // Schedule 8 keeps every first-value boundary of schedule 1 scale
                                // 1 (88, 371, 515, 932, 1957, 3111 and 999999) and inserts extra
                                // rows between them, giving 25 rows. Within each stretch the third
                                // value repeats schedule 1's figure for that stretch: 64.4297 up
                                // to 932, 61.9132 up to 1957, 150.0093 up to 3111. The second
                                // value steps upward, from 0.3477 to 0.3727 and then from 0.3700
                                // by 0.0050 to 0.4250. The final row has 0.5700 against schedule
                                // 1's 0.4700. Scale 2 below applies the same pattern over
                                // boundaries 1282, 2307 and 3461, with 27 rows, and schedule 8 has
                                // no scale 4.
                                Scale = 1,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(88m, 0.1900m, 0.1900m),
                                    new WitholdingCoefficients(371m, 0.2348m, 3.9639m),
                                    new WitholdingCoefficients(515m, 0.2190m, -1.9003m),
                                    new WitholdingCoefficients(641m, 0.3477m, 64.4297m),
                                    new WitholdingCoefficients(794m, 0.3577m, 64.4297m),
                                    new WitholdingCoefficients(863m, 0.3677m, 64.4297m),
                                    new WitholdingCoefficients(932m, 0.3727m, 64.4297m),
                                    new WitholdingCoefficients(936m, 0.3700m, 61.9132m),
                                    new WitholdingCoefficients(1013m, 0.3750m, 61.9132m),
                                    new WitholdingCoefficients(1095m, 0.3800m, 61.9132m),
                                    new WitholdingCoefficients(1181m, 0.3850m, 61.9132m),
                                    new WitholdingCoefficients(1273m, 0.3900m, 61.9132m),
                                    new WitholdingCoefficients(1371m, 0.3950m, 61.9132m),
                                    new WitholdingCoefficients(1474m, 0.4000m, 61.9132m),
                                    new WitholdingCoefficients(1583m, 0.4050m, 61.9132m),
                                    new WitholdingCoefficients(1699m, 0.4100m, 61.9132m),
                                    new WitholdingCoefficients(1822m, 0.4150m, 61.9132m),
                                    new WitholdingCoefficients(1953m, 0.4200m, 61.9132m),
                                    new WitholdingCoefficients(1957m, 0.4250m, 61.9132m),
                                    new WitholdingCoefficients(2091m, 0.4700m, 150.0093m),
                                    new WitholdingCoefficients(2237m, 0.4750m, 150.0093m),
                                    new WitholdingCoefficients(2393m, 0.4800m, 150.0093m),
                                    new WitholdingCoefficients(2557m, 0.4850m, 150.0093m),
                                    new WitholdingCoefficients(3111m, 0.4900m, 150.0093m),
                                    new WitholdingCoefficients(999999m, 0.5700m, 398.9324m)
                                }
                            },
                            new WitholdingScale
                            {
                                Scale = 2,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(359m, 0.0000m, 0.0000m),
                                    new WitholdingCoefficients(438m, 0.1900m, 68.3462m),
                                    new WitholdingCoefficients(548m, 0.2900m, 112.1942m),
                                    new WitholdingCoefficients(721m, 0.2100m, 68.3465m),
                                    new WitholdingCoefficients(865m, 0.2190m, 74.8369m),
                                    new WitholdingCoefficients(991m, 0.3477m, 186.2119m),
                                    new WitholdingCoefficients(1144m, 0.3577m, 186.2119m),
                                    new WitholdingCoefficients(1213m, 0.3677m, 186.2119m),
                                    new WitholdingCoefficients(1282m, 0.3727m, 186.2119m),
                                    new WitholdingCoefficients(1286m, 0.3700m, 182.7504m),
                                    new WitholdingCoefficients(1363m, 0.3750m, 182.7504m),
                                    new WitholdingCoefficients(1445m, 0.3800m, 182.7504m),
                                    new WitholdingCoefficients(1531m, 0.3850m, 182.7504m),
                                    new WitholdingCoefficients(1623m, 0.3900m, 182.7504m),
                                    new WitholdingCoefficients(1721m, 0.3950m, 182.7504m),
                                    new WitholdingCoefficients(1824m, 0.4000m, 182.7504m),
                                    new WitholdingCoefficients(1933m, 0.4050m, 182.7504m),
                                    new WitholdingCoefficients(2049m, 0.4100m, 182.7504m),
                                    new WitholdingCoefficients(2172m, 0.4150m, 182.7504m),
                                    new WitholdingCoefficients(2303m, 0.4200m, 182.7504m),
                                    new WitholdingCoefficients(2307m, 0.4250m, 182.7504m),
                                    new WitholdingCoefficients(2441m, 0.4700m, 286.5965m),
                                    new WitholdingCoefficients(2587m, 0.4750m, 286.5965m),
                                    new WitholdingCoefficients(2743m, 0.4800m, 286.5965m),
                                    new WitholdingCoefficients(2907m, 0.4850m, 286.5965m),
                                    new WitholdingCoefficients(3461m, 0.4900m, 286.5965m),
                                    new WitholdingCoefficients(999999m, 0.5700m, 563.5196m)
                                }
                            }
                        }
                    }
                })
            },
            new WitholdingSchedules()
            {
                Year = FY2023,
                Schedules = new Lazy<List<WitholdingSchedule>>(() => new List<WitholdingSchedule>()
                {
                    new WitholdingSchedule
                    {
                        // FY2023's schedule 1 repeats FY2024's exactly across all three scales and
                        // every coefficient. Each year's Lazy factory builds its own separate
                        // objects, so editing one year's schedule 1 does not change the other.
                        Schedule = 1,
                        Scales = new List<WitholdingScale>()
                        {
                            new WitholdingScale
                            {
                                // Every first value here, 88 through 3111, reappears as a boundary
                                // in FY2023's schedule 8 scale 1, along with the matching third
                                // values. Moving a boundary in one scale without the other breaks
                                // that correspondence.
                                Scale = 1,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(88m, 0.1900m, 0.1900m),
                                    new WitholdingCoefficients(371m, 0.2348m, 3.9639m),
                                    new WitholdingCoefficients(515m, 0.2190m, -1.9003m),
                                    new WitholdingCoefficients(932m, 0.3477m, 64.4297m),
                                    new WitholdingCoefficients(1957m, 0.3450m, 61.9132m),
                                    new WitholdingCoefficients(3111m, 0.3900m, 150.0093m),
                                    new WitholdingCoefficients(999999m, 0.4700m, 398.9324m)
                                }
                            },
                            new WitholdingScale
                            {
                                Scale = 2,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(359m, 0.0000m, 0.0000m),
                                    new WitholdingCoefficients(438m, 0.1900m, 68.3462m),
                                    new WitholdingCoefficients(548m, 0.2900m, 112.1942m),
                                    new WitholdingCoefficients(721m, 0.2100m, 68.3465m),
                                    new WitholdingCoefficients(865m, 0.2190m, 74.8369m),
                                    new WitholdingCoefficients(1282m, 0.3477m, 186.2119m),
                                    new WitholdingCoefficients(2307m, 0.3450m, 182.7504m),
                                    new WitholdingCoefficients(3461m, 0.3900m, 286.5965m),
                                    new WitholdingCoefficients(999999m, 0.4700m, 563.5196m)
                                }
                            },
                            new WitholdingScale
                            {
                                Scale = 4,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(999999m, 0.4700m, 0.0m)
                                }
                            }
                        }
                    },
                    new WitholdingSchedule
                    {
                        Schedule = 8,
                        Scales = new List<WitholdingScale>()
                        {
                            new WitholdingScale
                            {
                                // This has the same 25-row count as FY2024's schedule 8 scale 1,
                                // but with different boundaries and steps. Before 932 it inserts
                                // 580, 723, 788, 856 and 928, with second values running 0.3477 to
                                // 0.3827. The stretch up to 1957 runs 0.3800 to 0.4300, where
                                // FY2024 runs 0.3700 to 0.4250. From 1957 to 3111 it has four rows
                                // (2077, 2223, 2377, 3111) starting at 0.4750, where FY2024 has
                                // five starting at 0.4700. Scale 2 likewise keeps 27 rows but with
                                // its own inserted boundaries.
                                Scale = 1,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(88m, 0.1900m, 0.1900m),
                                    new WitholdingCoefficients(371m, 0.2348m, 3.9639m),
                                    new WitholdingCoefficients(515m, 0.2190m, -1.9003m),
                                    new WitholdingCoefficients(580m, 0.3477m, 64.4297m),
                                    new WitholdingCoefficients(723m, 0.3577m, 64.4297m),
                                    new WitholdingCoefficients(788m, 0.3677m, 64.4297m),
                                    new WitholdingCoefficients(856m, 0.3727m, 64.4297m),
                                    new WitholdingCoefficients(928m, 0.3777m, 64.4297m),
                                    new WitholdingCoefficients(932m, 0.3827m, 64.4297m),
                                    new WitholdingCoefficients(1005m, 0.3800m, 61.9132m),
                                    new WitholdingCoefficients(1086m, 0.3850m, 61.9132m),
                                    new WitholdingCoefficients(1173m, 0.3900m, 61.9132m),
                                    new WitholdingCoefficients(1264m, 0.3950m, 61.9132m),
                                    new WitholdingCoefficients(1361m, 0.4000m, 61.9132m),
                                    new WitholdingCoefficients(1464m, 0.4050m, 61.9132m),
                                    new WitholdingCoefficients(1573m, 0.4100m, 61.9132m),
                                    new WitholdingCoefficients(1688m, 0.4150m, 61.9132m),
                                    new WitholdingCoefficients(1810m, 0.4200m, 61.9132m),
                                    new WitholdingCoefficients(1940m, 0.4250m, 61.9132m),
                                    new WitholdingCoefficients(1957m, 0.4300m, 61.9132m),
                                    new WitholdingCoefficients(2077m, 0.4750m, 150.0093m),
                                    new WitholdingCoefficients(2223m, 0.4800m, 150.0093m),
                                    new WitholdingCoefficients(2377m, 0.4850m, 150.0093m),
                                    new WitholdingCoefficients(3111m, 0.4900m, 150.0093m),
                                    new WitholdingCoefficients(999999m, 0.5700m, 398.9324m)
                                }
                            },
                            new WitholdingScale
                            {
                                Scale = 2,
                                Coefficients = new List<WitholdingCoefficients>()
                                {
                                    new WitholdingCoefficients(359m, 0.0000m, 0.0000m),
                                    new WitholdingCoefficients(438m, 0.1900m, 68.3462m),
                                    new WitholdingCoefficients(548m, 0.2900m, 112.1942m),
                                    new WitholdingCoefficients(721m, 0.2100m, 68.3465m),
                                    new WitholdingCoefficients(865m, 0.2190m, 74.8369m),
                                    new WitholdingCoefficients(930m, 0.3477m, 186.2119m),
                                    new WitholdingCoefficients(1073m, 0.3577m, 186.2119m),
                                    new WitholdingCoefficients(1138m, 0.3677m, 186.2119m),
                                    new WitholdingCoefficients(1206m, 0.3727m, 186.2119m),
                                    new WitholdingCoefficients(1278m, 0.3777m, 186.2119m),
                                    new WitholdingCoefficients(1282m, 0.3827m, 186.2119m),
                                    new WitholdingCoefficients(1355m, 0.3800m, 182.7504m),
                                    new WitholdingCoefficients(1436m, 0.3850m, 182.7504m),
                                    new WitholdingCoefficients(1523m, 0.3900m, 182.7504m),
                                    new WitholdingCoefficients(1614m, 0.3950m, 182.7504m),
                                    new WitholdingCoefficients(1711m, 0.4000m, 182.7504m),
                                    new WitholdingCoefficients(1814m, 0.4050m, 182.7504m),
                                    new WitholdingCoefficients(1923m, 0.4100m, 182.7504m),
                                    new WitholdingCoefficients(2038m, 0.4150m, 182.7504m),
                                    new WitholdingCoefficients(2160m, 0.4200m, 182.7504m),
                                    new WitholdingCoefficients(2290m, 0.4250m, 182.7504m),
                                    new WitholdingCoefficients(2307m, 0.4300m, 182.7504m),
                                    new WitholdingCoefficients(2427m, 0.4750m, 286.5965m),
                                    new WitholdingCoefficients(2573m, 0.4800m, 286.5965m),
                                    new WitholdingCoefficients(2727m, 0.4850m, 286.5965m),
                                    new WitholdingCoefficients(3461m, 0.4900m, 286.5965m),
                                    new WitholdingCoefficients(999999m, 0.5700m, 563.5196m)
                                }
                            }
                        }
                    }
                })
            }
        };

        /// <summary>
        /// Unlike the other two lists, entries here run oldest first, FY2020 then FY2021, and cover
        /// different years from the tax tables. A year present in one list is therefore not
        /// necessarily present in another. Each row sets the same 17 properties: a BusinessCode
        /// member, four range fields splitting values into bands B, C and D, and a Max/Min pair per
        /// band for COGSP and for Total_Exp. B has no lower range field and D no upper one.
        /// </summary>
        public static readonly List<IndustryBenchmarks> IndustryBenchmarks = new List<IndustryBenchmarks>
        {
            new IndustryBenchmarks
            {
                // Rows are added one by one inside the factory, so the list exists only once
                // Benchmarks.Value is first read. Lazy built from a delegate defaults to
                // ExecutionAndPublication mode. In that mode only one thread runs this body, and
                // an exception thrown while building a row would be cached and rethrown on every
                // later read.
                Year = FY2020,
                Benchmarks = new Lazy<List<IndustryBenchmark>>(() => {
                    // The list starts empty and 101 Add calls follow. Callers see the rows in the
                    // order of those calls, which for this year is alphabetical by code.
                    var benchmarks = new List<IndustryBenchmark>();

                    // Read against its range fields, 300,000 lies between CRangeMin 150,001 and
                    // CRangeMax 600,000, so the C pair applies: Total_Exp 68 to 81. In every row
                    // of both years CRangeMin is BRangeMax + 1 and DRangeMin is CRangeMax + 1.
                    // Moving a boundary therefore means moving its partner too, or whole-number
                    // values would fall into a gap or into two bands. All six COGSP fields here
                    // hold -1.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Airc001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 72, B_Min_Total_Exp = 55, C_Max_Total_Exp = 81, C_Min_Total_Exp = 68, D_Max_Total_Exp = 91, D_Min_Total_Exp = 82 });
                    // This row has the same boundaries as Airc001 (150,000 and 600,000) but lower
                    // Total_Exp floors: 52 for B, 63 for C and 79 for D.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Alarm001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 70, B_Min_Total_Exp = 52, C_Max_Total_Exp = 79, C_Min_Total_Exp = 63, D_Max_Total_Exp = 88, D_Min_Total_Exp = 79 });
                    // This is the only code whose boundaries differ between the two years.
                    // BRangeMax is 175,000 here but 190,000 in FY2021, so 180,000 lands in C this
                    // year (Total_Exp 42 to 66) and in B the next.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Archi001, BRangeMax = 175000, CRangeMin = 175001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 55, B_Min_Total_Exp = 31, C_Max_Total_Exp = 66, C_Min_Total_Exp = 42, D_Max_Total_Exp = 80, D_Min_Total_Exp = 65 });
                    // This is the first row with real COGSP pairs, so every band carries both a
                    // COGSP range and a Total_Exp range. For 500,000, which lies between 250,001
                    // and 750,000, the C pairs give COGSP 35 to 44 and Total_Exp 73 to 85.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Autom001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 42, B_Min_COGSP = 32, C_Max_COGSP = 44, C_Min_COGSP = 35, D_Max_COGSP = 45, D_Min_COGSP = 37, B_Max_Total_Exp = 75, B_Min_Total_Exp = 61, C_Max_Total_Exp = 85, C_Min_Total_Exp = 73, D_Max_Total_Exp = 90, D_Min_Total_Exp = 82 });
                    // D's COGSP range of 27 to 34 sits below both B's (30 to 36) and C's (32 to
                    // 37). Figures are not guaranteed to rise with the band, so nothing should
                    // assume the ranges increase from B to D.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Baker001, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 36, B_Min_COGSP = 30, C_Max_COGSP = 37, C_Min_COGSP = 32, D_Max_COGSP = 34, D_Min_COGSP = 27, B_Max_Total_Exp = 84, B_Min_Total_Exp = 73, C_Max_Total_Exp = 88, C_Min_Total_Exp = 79, D_Max_Total_Exp = 92, D_Min_Total_Exp = 85 });
                    // CRangeMax is 15,000,000, so C covers 150,001 to 15,000,000, and only values
                    // above that reach D, whose Total_Exp fields are both -1. The same 15,000,000
                    // boundary with -1 in D marks Confe001, Craft001, Enter001 and Video001.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Barbe001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 66, B_Min_Total_Exp = 46, C_Max_Total_Exp = 84, C_Min_Total_Exp = 70, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    // C is narrow here, running only from 200,001 to 400,000. A value of 400,001
                    // already falls in D, with Total_Exp 80 to 89.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Beaut001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 76, B_Min_Total_Exp = 58, C_Max_Total_Exp = 87, C_Min_Total_Exp = 75, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // In FY2021 this code's B Total_Exp range narrows from both ends, from 42–65
                    // to 46–61, while the C and D bounds shift by one to three points.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Block001, BRangeMax = 155000, CRangeMin = 155001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 65, B_Min_Total_Exp = 42, C_Max_Total_Exp = 81, C_Min_Total_Exp = 63, D_Max_Total_Exp = 91, D_Min_Total_Exp = 81 });
                    // FY2021 lowers every Total_Exp bound of this code by three to eight points;
                    // for example, B's 71–85 becomes 63–79.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Book001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 58, B_Min_COGSP = 35, C_Max_COGSP = 58, C_Min_COGSP = 49, D_Max_COGSP = 57, D_Min_COGSP = 53, B_Max_Total_Exp = 85, B_Min_Total_Exp = 71, C_Max_Total_Exp = 90, C_Min_Total_Exp = 82, D_Max_Total_Exp = 94, D_Min_Total_Exp = 88 });
                    // C and D carry identical COGSP pairs this year (73 to 78), while FY2021
                    // separates them into 72–78 and 74–79. With boundaries at 500,000 and
                    // 2,000,000, a value of 1,000,000 falls in C.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Bottl001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 76, B_Min_COGSP = 64, C_Max_COGSP = 78, C_Min_COGSP = 73, D_Max_COGSP = 78, D_Min_COGSP = 73, B_Max_Total_Exp = 91, B_Min_Total_Exp = 81, C_Max_Total_Exp = 95, C_Min_Total_Exp = 90, D_Max_Total_Exp = 95, D_Min_Total_Exp = 92 });
                    // A value of exactly 150,000 equals BRangeMax and reads as B (Total_Exp 32 to
                    // 51). A value of 150,001 equals CRangeMin and is the first C value (58 to
                    // 73).
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Brick001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 350000, DRangeMin = 350001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 51, B_Min_Total_Exp = 32, C_Max_Total_Exp = 73, C_Min_Total_Exp = 58, D_Max_Total_Exp = 86, D_Min_Total_Exp = 74 });
                    // For 600,000, which lies between 300,001 and 900,000, the C pair gives
                    // Total_Exp 77 to 88. FY2021 lowers each of this code's floors by exactly two.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Cabin001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 75, B_Min_Total_Exp = 60, C_Max_Total_Exp = 88, C_Min_Total_Exp = 77, D_Max_Total_Exp = 93, D_Min_Total_Exp = 86 });
                    // The COGSP pairs sit close together across the bands (27–36, 30–35, 30–36).
                    // In FY2021 this code's D Total_Exp ceiling of 88 falls below its C ceiling of
                    // 90, so band order does not fix the order of the figures.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Cake001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 36, B_Min_COGSP = 27, C_Max_COGSP = 35, C_Min_COGSP = 30, D_Max_COGSP = 36, D_Min_COGSP = 30, B_Max_Total_Exp = 81, B_Min_Total_Exp = 70, C_Max_Total_Exp = 89, C_Min_Total_Exp = 76, D_Max_Total_Exp = 92, D_Min_Total_Exp = 83 });
                    // Two codes share the Carpe stem with different boundaries: this one splits at
                    // 110,000 and 400,000, and Carpe002 at 100,000 and 250,000. Rows therefore
                    // differ by whole code, not by prefix.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Carpe001, BRangeMax = 110000, CRangeMin = 110001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 53, B_Min_Total_Exp = 33, C_Max_Total_Exp = 72, C_Min_Total_Exp = 54, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // For 200,000 this row gives C (100,001 to 250,000) with Total_Exp 42 to 60.
                    // Carpe001 would also place 200,000 in C, but with 54 to 72.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Carpe002, BRangeMax = 100000, CRangeMin = 100001, CRangeMax = 250000, DRangeMin = 250001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 46, B_Min_Total_Exp = 33, C_Max_Total_Exp = 60, C_Min_Total_Exp = 42, D_Max_Total_Exp = 79, D_Min_Total_Exp = 64 });
                    // The COGSP ceilings fall as the bands rise (43, 40, 39) while the Total_Exp
                    // ceilings rise (78, 88, 92). The two measures move in opposite directions
                    // across the bands for this code.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Cater001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 43, B_Min_COGSP = 32, C_Max_COGSP = 40, C_Min_COGSP = 31, D_Max_COGSP = 39, D_Min_COGSP = 31, B_Max_Total_Exp = 78, B_Min_Total_Exp = 62, C_Max_Total_Exp = 88, C_Min_Total_Exp = 75, D_Max_Total_Exp = 92, D_Min_Total_Exp = 85 });
                    // In FY2021 this code's B ceiling rises from 56 to 58 while its D floor drops
                    // from 79 to 77.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Cemen001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 56, B_Min_Total_Exp = 38, C_Max_Total_Exp = 79, C_Min_Total_Exp = 65, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // CRangeMax is 575,000, so 575,000 reads as C and 575,001 as D. FY2021 sets
                    // this code's B Total_Exp ceiling to 89, above that year's C ceiling of 88.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Chick001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 575000, DRangeMin = 575001, B_Max_COGSP = 45, B_Min_COGSP = 38, C_Max_COGSP = 48, C_Min_COGSP = 41, D_Max_COGSP = 47, D_Min_COGSP = 40, B_Max_Total_Exp = 87, B_Min_Total_Exp = 78, C_Max_Total_Exp = 89, C_Min_Total_Exp = 82, D_Max_Total_Exp = 93, D_Min_Total_Exp = 86 });
                    // FY2021 lowers every Total_Exp bound of this code by three to five points;
                    // for example, C's 68–84 becomes 63–81.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Child001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 65, B_Min_Total_Exp = 48, C_Max_Total_Exp = 84, C_Min_Total_Exp = 68, D_Max_Total_Exp = 88, D_Min_Total_Exp = 79 });
                    // FY2021 moves all six of this code's Total_Exp bounds down by two or three
                    // points, taking D from 67–82 to 64–79.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Chiro001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 56, B_Min_Total_Exp = 39, C_Max_Total_Exp = 73, C_Min_Total_Exp = 56, D_Max_Total_Exp = 82, D_Min_Total_Exp = 67 });
                    // With boundaries at 115,000 and 250,000, a value of 120,000 falls in C, with
                    // Total_Exp 52 to 71.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Clean001, BRangeMax = 115000, CRangeMin = 115001, CRangeMax = 250000, DRangeMin = 250001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 57, B_Min_Total_Exp = 35, C_Max_Total_Exp = 71, C_Min_Total_Exp = 52, D_Max_Total_Exp = 86, D_Min_Total_Exp = 73 });
                    // This row's B band reaches 150,000 rather than Clean001's 115,000. So 120,000
                    // is still B here, with Total_Exp 45 to 62.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Clean002, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 62, B_Min_Total_Exp = 45, C_Max_Total_Exp = 73, C_Min_Total_Exp = 56, D_Max_Total_Exp = 79, D_Min_Total_Exp = 64 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Cloth001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 57, B_Min_COGSP = 43, C_Max_COGSP = 59, C_Min_COGSP = 48, D_Max_COGSP = 58, D_Min_COGSP = 49, B_Max_Total_Exp = 86, B_Min_Total_Exp = 75, C_Max_Total_Exp = 89, C_Min_Total_Exp = 80, D_Max_Total_Exp = 92, D_Min_Total_Exp = 84 });
                    // The COGSP ceilings step down by band (42, 40, 37) while the Total_Exp floors
                    // step up (77, 84, 87).
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Coffe001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 42, B_Min_COGSP = 35, C_Max_COGSP = 40, C_Min_COGSP = 34, D_Max_COGSP = 37, D_Min_COGSP = 32, B_Max_Total_Exp = 88, B_Min_Total_Exp = 77, C_Max_Total_Exp = 91, C_Min_Total_Exp = 84, D_Max_Total_Exp = 93, D_Min_Total_Exp = 87 });
                    // For 700,000, above DRangeMin 600,001, the D pairs give COGSP 53 to 69 and
                    // Total_Exp 85 to 93.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Compu001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 55, B_Min_COGSP = 39, C_Max_COGSP = 58, C_Min_COGSP = 45, D_Max_COGSP = 69, D_Min_COGSP = 53, B_Max_Total_Exp = 82, B_Min_Total_Exp = 65, C_Max_Total_Exp = 87, C_Min_Total_Exp = 74, D_Max_Total_Exp = 93, D_Min_Total_Exp = 85 });
                    // FY2021 changes this row by at most two points per bound, and the D pair of
                    // 79 to 89 is the same in both years.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Concr001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 64, B_Min_Total_Exp = 40, C_Max_Total_Exp = 82, C_Min_Total_Exp = 69, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // This row is mixed: B and C carry both COGSP and Total_Exp pairs, but because
                    // C runs to 15,000,000 all four D fields are -1. Only a value above 15,000,000
                    // reaches those -1 entries.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Confe001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = 53, B_Min_COGSP = 43, C_Max_COGSP = 53, C_Min_COGSP = 44, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 88, B_Min_Total_Exp = 80, C_Max_Total_Exp = 92, C_Min_Total_Exp = 84, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    // C's Total_Exp span of 48 to 72 is 24 points wide, against 16 for B and 12
                    // for D.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Couri001, BRangeMax = 100000, CRangeMin = 100001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 56, B_Min_Total_Exp = 40, C_Max_Total_Exp = 72, C_Min_Total_Exp = 48, D_Max_Total_Exp = 91, D_Min_Total_Exp = 79 });
                    // As with Confe001, the COGSP pairs stop at C, and D is -1 throughout because
                    // C runs to 15,000,000.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Craft001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = 48, B_Min_COGSP = 37, C_Max_COGSP = 53, C_Min_COGSP = 42, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 83, B_Min_Total_Exp = 71, C_Max_Total_Exp = 89, C_Min_Total_Exp = 77, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    // FY2021 lowers this code's B COGSP floor from 47 to 42 and raises its ceiling
                    // from 58 to 60, widening that pair from 11 to 18 points.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Delic001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 58, B_Min_COGSP = 47, C_Max_COGSP = 63, C_Min_COGSP = 52, D_Max_COGSP = 66, D_Min_COGSP = 54, B_Max_Total_Exp = 84, B_Min_Total_Exp = 76, C_Max_Total_Exp = 90, C_Min_Total_Exp = 83, D_Max_Total_Exp = 93, D_Min_Total_Exp = 87 });
                    // The boundaries sit low at 90,000 and 210,000, so 100,000 already lands in C,
                    // with Total_Exp 51 to 72.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Deliv001, BRangeMax = 90000, CRangeMin = 90001, CRangeMax = 210000, DRangeMin = 210001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 55, B_Min_Total_Exp = 39, C_Max_Total_Exp = 72, C_Min_Total_Exp = 51, D_Max_Total_Exp = 86, D_Min_Total_Exp = 71 });
                    // D's Total_Exp range of 60 to 73 is lower than C's 64 to 77, so the higher
                    // band carries smaller figures. FY2021 keeps that inversion, at 57–71 against
                    // 60–74.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Denta001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 70, B_Min_Total_Exp = 51, C_Max_Total_Exp = 77, C_Min_Total_Exp = 64, D_Max_Total_Exp = 73, D_Min_Total_Exp = 60 });
                    // Boundaries of 435,000 and 815,000 differ from Denta001's 300,000 and
                    // 900,000. A value of 400,000 is therefore C for Denta001 but B for this code.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Denta002, BRangeMax = 435000, CRangeMin = 435001, CRangeMax = 815000, DRangeMin = 815001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 66, B_Min_Total_Exp = 53, C_Max_Total_Exp = 76, C_Min_Total_Exp = 66, D_Max_Total_Exp = 82, D_Min_Total_Exp = 69 });
                    // Each band has a COGSP range only five or six points wide: 45–50, 45–51 and
                    // 46–52.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Disco001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 50, B_Min_COGSP = 45, C_Max_COGSP = 51, C_Min_COGSP = 45, D_Max_COGSP = 52, D_Min_COGSP = 46, B_Max_Total_Exp = 89, B_Min_Total_Exp = 81, C_Max_Total_Exp = 91, C_Min_Total_Exp = 84, D_Max_Total_Exp = 94, D_Min_Total_Exp = 88 });
                    // In FY2021 this code's D floor stays at 81 and its ceiling rises to 90, while
                    // the B and C bounds fall by one to four points.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Domes001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 68, B_Min_Total_Exp = 52, C_Max_Total_Exp = 78, C_Min_Total_Exp = 63, D_Max_Total_Exp = 89, D_Min_Total_Exp = 81 });
                    // BRangeMax of 75,000 is the smallest B boundary in either year. A value of
                    // 80,000 is already C here, with Total_Exp 41 to 59.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Drivi001, BRangeMax = 75000, CRangeMin = 75001, CRangeMax = 165000, DRangeMin = 165001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 50, B_Min_Total_Exp = 34, C_Max_Total_Exp = 59, C_Min_Total_Exp = 41, D_Max_Total_Exp = 76, D_Min_Total_Exp = 63 });
                    // B reaches 750,000, so values that many codes place in C or D stay in B here.
                    // A value of 1,000,000 is C, with COGSP 54 to 67.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Elect001, BRangeMax = 750000, CRangeMin = 750001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 62, B_Min_COGSP = 46, C_Max_COGSP = 67, C_Min_COGSP = 54, D_Max_COGSP = 74, D_Min_COGSP = 61, B_Max_Total_Exp = 86, B_Min_Total_Exp = 74, C_Max_Total_Exp = 92, C_Min_Total_Exp = 86, D_Max_Total_Exp = 95, D_Min_Total_Exp = 90 });
                    // This row shares the Elect stem with Elect001 but splits at 200,000 and
                    // 500,000 and has -1 in every COGSP field. Rows that share a stem need not
                    // share boundaries or filled fields.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Elect002, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 69, B_Min_Total_Exp = 52, C_Max_Total_Exp = 79, C_Min_Total_Exp = 64, D_Max_Total_Exp = 88, D_Min_Total_Exp = 78 });
                    // B's Total_Exp span of 52 to 78 covers 26 points, while C's runs from 82 to
                    // 90. D is -1 in all four fields because C runs to 15,000,000.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Enter001, BRangeMax = 350000, CRangeMin = 350001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = 52, B_Min_COGSP = 30, C_Max_COGSP = 58, C_Min_COGSP = 43, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 78, B_Min_Total_Exp = 52, C_Max_Total_Exp = 90, C_Min_Total_Exp = 82, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    // In FY2021 only this code's B floor (62 to 60) and D floor (81 to 80) change;
                    // the ceilings and the C pair stay the same.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Fence001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 76, B_Min_Total_Exp = 62, C_Max_Total_Exp = 82, C_Min_Total_Exp = 73, D_Max_Total_Exp = 89, D_Min_Total_Exp = 81 });
                    // This row splits at 250,000 and 500,000, while Fish002 on the next row keeps
                    // B up to 500,000. A value of 400,000 is therefore C here but B for Fish002.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Fish001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 46, B_Min_COGSP = 39, C_Max_COGSP = 49, C_Min_COGSP = 44, D_Max_COGSP = 47, D_Min_COGSP = 41, B_Max_Total_Exp = 86, B_Min_Total_Exp = 78, C_Max_Total_Exp = 88, C_Min_Total_Exp = 79, D_Max_Total_Exp = 90, D_Min_Total_Exp = 83 });
                    // B's COGSP pair (57 to 68) and C's (58 to 68) differ only in the floor.
                    // FY2021 changes this code's B pair to 54–70.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Fish002, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = 68, B_Min_COGSP = 57, C_Max_COGSP = 68, C_Min_COGSP = 58, D_Max_COGSP = 74, D_Min_COGSP = 66, B_Max_Total_Exp = 89, B_Min_Total_Exp = 81, C_Max_Total_Exp = 92, C_Min_Total_Exp = 85, D_Max_Total_Exp = 95, D_Min_Total_Exp = 90 });
                    // B reaches 800,000, and C's Total_Exp range of 87 to 93 is six points wide.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Floor001, BRangeMax = 800000, CRangeMin = 800001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 58, B_Min_COGSP = 43, C_Max_COGSP = 63, C_Min_COGSP = 52, D_Max_COGSP = 66, D_Min_COGSP = 53, B_Max_Total_Exp = 85, B_Min_Total_Exp = 68, C_Max_Total_Exp = 93, C_Min_Total_Exp = 87, D_Max_Total_Exp = 94, D_Min_Total_Exp = 90 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Flori001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 51, B_Min_COGSP = 42, C_Max_COGSP = 52, C_Min_COGSP = 45, D_Max_COGSP = 53, D_Min_COGSP = 45, B_Max_Total_Exp = 85, B_Min_Total_Exp = 74, C_Max_Total_Exp = 89, C_Min_Total_Exp = 82, D_Max_Total_Exp = 91, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Footw001, BRangeMax = 180000, CRangeMin = 180001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 55, B_Min_COGSP = 44, C_Max_COGSP = 58, C_Min_COGSP = 50, D_Max_COGSP = 56, D_Min_COGSP = 50, B_Max_Total_Exp = 87, B_Min_Total_Exp = 73, C_Max_Total_Exp = 90, C_Min_Total_Exp = 81, D_Max_Total_Exp = 92, D_Min_Total_Exp = 86 });
                    // B and C share both COGSP bounds this year (62 to 69). In FY2021 this code's
                    // row is added after Manch001 rather than in this position.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Fresh001, BRangeMax = 450000, CRangeMin = 450001, CRangeMax = 850000, DRangeMin = 850001, B_Max_COGSP = 69, B_Min_COGSP = 62, C_Max_COGSP = 69, C_Min_COGSP = 62, D_Max_COGSP = 70, D_Min_COGSP = 63, B_Max_Total_Exp = 91, B_Min_Total_Exp = 85, C_Max_Total_Exp = 92, C_Min_Total_Exp = 87, D_Max_Total_Exp = 94, D_Min_Total_Exp = 89 });
                    // For 1,200,000, above DRangeMin 1,100,001, the D pairs give COGSP 69 to 75
                    // and Total_Exp 92 to 96.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Fruit001, BRangeMax = 450000, CRangeMin = 450001, CRangeMax = 1100000, DRangeMin = 1100001, B_Max_COGSP = 69, B_Min_COGSP = 58, C_Max_COGSP = 73, C_Min_COGSP = 66, D_Max_COGSP = 75, D_Min_COGSP = 69, B_Max_Total_Exp = 88, B_Min_Total_Exp = 79, C_Max_Total_Exp = 92, C_Min_Total_Exp = 87, D_Max_Total_Exp = 96, D_Min_Total_Exp = 92 });
                    // D's Total_Exp range of 95 to 98 is three points wide, and its ceiling of 98
                    // matches Tobac001's D ceiling.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Fuel001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 74, B_Min_COGSP = 64, C_Max_COGSP = 82, C_Min_COGSP = 70, D_Max_COGSP = 85, D_Min_COGSP = 78, B_Max_Total_Exp = 90, B_Min_Total_Exp = 82, C_Max_Total_Exp = 96, C_Min_Total_Exp = 91, D_Max_Total_Exp = 98, D_Min_Total_Exp = 95 });
                    // This code has -1 in every COGSP field, while Furni002 on the next row
                    // carries COGSP pairs and splits at 500,000 and 1,000,000 instead of 125,000
                    // and 525,000.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Furni001, BRangeMax = 125000, CRangeMin = 125001, CRangeMax = 525000, DRangeMin = 525001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 71, B_Min_Total_Exp = 56, C_Max_Total_Exp = 82, C_Min_Total_Exp = 67, D_Max_Total_Exp = 90, D_Min_Total_Exp = 81 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Furni002, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = 58, B_Min_COGSP = 45, C_Max_COGSP = 58, C_Min_COGSP = 50, D_Max_COGSP = 60, D_Min_COGSP = 53, B_Max_Total_Exp = 87, B_Min_Total_Exp = 76, C_Max_Total_Exp = 91, C_Min_Total_Exp = 84, D_Max_Total_Exp = 94, D_Min_Total_Exp = 88 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Garde001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 50, B_Min_COGSP = 33, C_Max_COGSP = 54, C_Min_COGSP = 40, D_Max_COGSP = 56, D_Min_COGSP = 47, B_Max_Total_Exp = 81, B_Min_Total_Exp = 68, C_Max_Total_Exp = 87, C_Min_Total_Exp = 75, D_Max_Total_Exp = 92, D_Min_Total_Exp = 85 });
                    // C's COGSP range of 47 to 55 is eight points wide against B's 13, so C is the
                    // narrower band by five points.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Gift001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 56, B_Min_COGSP = 43, C_Max_COGSP = 55, C_Min_COGSP = 47, D_Max_COGSP = 56, D_Min_COGSP = 48, B_Max_Total_Exp = 85, B_Min_Total_Exp = 74, C_Max_Total_Exp = 89, C_Min_Total_Exp = 81, D_Max_Total_Exp = 93, D_Min_Total_Exp = 85 });
                    // FY2021 keeps this code's C floor of 66 and D ceiling of 89 and lowers the
                    // other four bounds by one to three points.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Glazi001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 67, B_Min_Total_Exp = 50, C_Max_Total_Exp = 79, C_Min_Total_Exp = 66, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // For 950,000, which equals CRangeMax, the C pairs apply: COGSP 69 to 75 and
                    // Total_Exp 89 to 94. A value of 950,001 is the first D value.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Groce001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 950000, DRangeMin = 950001, B_Max_COGSP = 74, B_Min_COGSP = 65, C_Max_COGSP = 75, C_Min_COGSP = 69, D_Max_COGSP = 78, D_Min_COGSP = 73, B_Max_Total_Exp = 92, B_Min_Total_Exp = 85, C_Max_Total_Exp = 94, C_Min_Total_Exp = 89, D_Max_Total_Exp = 96, D_Min_Total_Exp = 93 });
                    // This row shares the boundaries 150,000 and 300,000 with Clean002 and
                    // Panel001. FY2021 lowers every bound of this code by two to five points.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Haird001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 64, B_Min_Total_Exp = 47, C_Max_Total_Exp = 80, C_Min_Total_Exp = 66, D_Max_Total_Exp = 87, D_Min_Total_Exp = 76 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Hardw001, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = 64, B_Min_COGSP = 51, C_Max_COGSP = 66, C_Min_COGSP = 57, D_Max_COGSP = 70, D_Min_COGSP = 63, B_Max_Total_Exp = 87, B_Min_Total_Exp = 76, C_Max_Total_Exp = 91, C_Min_Total_Exp = 82, D_Max_Total_Exp = 94, D_Min_Total_Exp = 89 });
                    // This row has Total_Exp only, with a B span of 49 to 70, 21 points wide.
                    // Healt002 on the next row adds COGSP pairs and uses 400,000 rather than
                    // 175,000 as its B ceiling.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Healt001, BRangeMax = 175000, CRangeMin = 175001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 70, B_Min_Total_Exp = 49, C_Max_Total_Exp = 85, C_Min_Total_Exp = 72, D_Max_Total_Exp = 87, D_Min_Total_Exp = 74 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Healt002, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 64, B_Min_COGSP = 50, C_Max_COGSP = 64, C_Min_COGSP = 57, D_Max_COGSP = 69, D_Min_COGSP = 61, B_Max_Total_Exp = 89, B_Min_Total_Exp = 78, C_Max_Total_Exp = 92, C_Min_Total_Exp = 87, D_Max_Total_Exp = 95, D_Min_Total_Exp = 89 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Homew001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = 58, B_Min_COGSP = 44, C_Max_COGSP = 58, C_Min_COGSP = 49, D_Max_COGSP = 61, D_Min_COGSP = 52, B_Max_Total_Exp = 86, B_Min_Total_Exp = 75, C_Max_Total_Exp = 89, C_Min_Total_Exp = 81, D_Max_Total_Exp = 93, D_Min_Total_Exp = 87 });
                    // The COGSP pairs are filled here (26 to 35 in B), but every COGSP field is -1
                    // in this code's FY2021 row. Whether COGSP figures exist for a code therefore
                    // depends on the year.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Icec001, BRangeMax = 275000, CRangeMin = 275001, CRangeMax = 475000, DRangeMin = 475001, B_Max_COGSP = 35, B_Min_COGSP = 26, C_Max_COGSP = 33, C_Min_COGSP = 27, D_Max_COGSP = 33, D_Min_COGSP = 27, B_Max_Total_Exp = 86, B_Min_Total_Exp = 74, C_Max_Total_Exp = 90, C_Min_Total_Exp = 83, D_Max_Total_Exp = 90, D_Min_Total_Exp = 84 });
                    // B's Total_Exp ceiling of 88 is above C's 87, another row where a higher band
                    // does not bring higher figures.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Kebab001, BRangeMax = 170000, CRangeMin = 170001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = 45, B_Min_COGSP = 37, C_Max_COGSP = 46, C_Min_COGSP = 41, D_Max_COGSP = 47, D_Min_COGSP = 41, B_Max_Total_Exp = 88, B_Min_Total_Exp = 78, C_Max_Total_Exp = 87, C_Min_Total_Exp = 80, D_Max_Total_Exp = 91, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Lands001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 69, B_Min_Total_Exp = 51, C_Max_Total_Exp = 83, C_Min_Total_Exp = 70, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // B's Total_Exp range of 67 to 79 and C's of 70 to 84 overlap from 70 to 79.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Laund001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 79, B_Min_Total_Exp = 67, C_Max_Total_Exp = 84, C_Min_Total_Exp = 70, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // This row shares the Lawn stem with Lawn002 but splits at 500,000 and
                    // 1,400,000, against Lawn002's 90,000 and 175,000. A value of 200,000 is B
                    // here and D for Lawn002.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Lawn001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1400000, DRangeMin = 1400001, B_Max_COGSP = 58, B_Min_COGSP = 49, C_Max_COGSP = 64, C_Min_COGSP = 59, D_Max_COGSP = 68, D_Min_COGSP = 64, B_Max_Total_Exp = 84, B_Min_Total_Exp = 78, C_Max_Total_Exp = 92, C_Min_Total_Exp = 86, D_Max_Total_Exp = 93, D_Min_Total_Exp = 89 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Lawn002, BRangeMax = 90000, CRangeMin = 90001, CRangeMax = 175000, DRangeMin = 175001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 57, B_Min_Total_Exp = 39, C_Max_Total_Exp = 66, C_Min_Total_Exp = 48, D_Max_Total_Exp = 81, D_Min_Total_Exp = 67 });
                    // C's Total_Exp floor of 60 is the same in FY2021, while the ceiling drops
                    // from 80 to 77.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Machi001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 70, B_Min_Total_Exp = 50, C_Max_Total_Exp = 80, C_Min_Total_Exp = 60, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // D's COGSP ceiling of 55 is below C's 56. FY2021 raises this code's three
                    // COGSP ceilings to 56, 57 and 58.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Manch001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 55, B_Min_COGSP = 40, C_Max_COGSP = 56, C_Min_COGSP = 44, D_Max_COGSP = 55, D_Min_COGSP = 47, B_Max_Total_Exp = 85, B_Min_Total_Exp = 70, C_Max_Total_Exp = 87, C_Min_Total_Exp = 77, D_Max_Total_Exp = 90, D_Min_Total_Exp = 81 });
                    // CRangeMax is 1,250,000, so 1,250,000 keeps the C pairs (COGSP 52 to 63,
                    // Total_Exp 84 to 91) and 1,250,001 moves to D.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Motor001, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 1250000, DRangeMin = 1250001, B_Max_COGSP = 60, B_Min_COGSP = 44, C_Max_COGSP = 63, C_Min_COGSP = 52, D_Max_COGSP = 66, D_Min_COGSP = 59, B_Max_Total_Exp = 86, B_Min_Total_Exp = 72, C_Max_Total_Exp = 91, C_Min_Total_Exp = 84, D_Max_Total_Exp = 93, D_Min_Total_Exp = 88 });
                    // B's COGSP ceiling of 80 is above Motor001's whole D COGSP range (59 to 66),
                    // so the two Motor codes carry quite different figures despite sharing a stem.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Motor002, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1500000, DRangeMin = 1500001, B_Max_COGSP = 80, B_Min_COGSP = 64, C_Max_COGSP = 81, C_Min_COGSP = 70, D_Max_COGSP = 85, D_Min_COGSP = 78, B_Max_Total_Exp = 90, B_Min_Total_Exp = 79, C_Max_Total_Exp = 94, C_Min_Total_Exp = 88, D_Max_Total_Exp = 97, D_Min_Total_Exp = 93 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Music001, BRangeMax = 275000, CRangeMin = 275001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 56, B_Min_COGSP = 40, C_Max_COGSP = 63, C_Min_COGSP = 51, D_Max_COGSP = 69, D_Min_COGSP = 64, B_Max_Total_Exp = 81, B_Min_Total_Exp = 67, C_Max_Total_Exp = 88, C_Min_Total_Exp = 81, D_Max_Total_Exp = 93, D_Min_Total_Exp = 89 });
                    // D's COGSP pair spans 59 to 81, a 22-point range, while this code's FY2021
                    // row has -1 in all six COGSP fields.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Newsa001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = 66, B_Min_COGSP = 49, C_Max_COGSP = 66, C_Min_COGSP = 54, D_Max_COGSP = 81, D_Min_COGSP = 59, B_Max_Total_Exp = 89, B_Min_Total_Exp = 82, C_Max_Total_Exp = 92, C_Min_Total_Exp = 86, D_Max_Total_Exp = 96, D_Min_Total_Exp = 91 });
                    // FY2021 leaves this code's B pair unchanged and moves its C floor and D
                    // ceiling by one point each.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Paint001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 54, B_Min_Total_Exp = 37, C_Max_Total_Exp = 76, C_Min_Total_Exp = 61, D_Max_Total_Exp = 87, D_Min_Total_Exp = 77 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Panel001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 70, B_Min_Total_Exp = 51, C_Max_Total_Exp = 76, C_Min_Total_Exp = 58, D_Max_Total_Exp = 88, D_Min_Total_Exp = 75 });
                    // FY2021 drops this code's D floor from 71 to 66, the largest single change in
                    // this row.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Pest001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 65, B_Min_Total_Exp = 46, C_Max_Total_Exp = 71, C_Min_Total_Exp = 51, D_Max_Total_Exp = 83, D_Min_Total_Exp = 71 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Pets001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 54, B_Min_COGSP = 41, C_Max_COGSP = 61, C_Min_COGSP = 52, D_Max_COGSP = 64, D_Min_COGSP = 57, B_Max_Total_Exp = 83, B_Min_Total_Exp = 66, C_Max_Total_Exp = 89, C_Min_Total_Exp = 82, D_Max_Total_Exp = 93, D_Min_Total_Exp = 88 });
                    // BRangeMax of 1,500,000 is the largest B boundary in either year. A value of
                    // 1,000,000 is still B here, with COGSP 61 to 65 and Total_Exp 87 to 93.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Pharm001, BRangeMax = 1500000, CRangeMin = 1500001, CRangeMax = 3500000, DRangeMin = 3500001, B_Max_COGSP = 65, B_Min_COGSP = 61, C_Max_COGSP = 65, C_Min_COGSP = 62, D_Max_COGSP = 68, D_Min_COGSP = 64, B_Max_Total_Exp = 93, B_Min_Total_Exp = 87, C_Max_Total_Exp = 93, C_Min_Total_Exp = 89, D_Max_Total_Exp = 95, D_Min_Total_Exp = 90 });
                    // B splits at 240,000, so 250,000 falls in C, with Total_Exp 59 to 76.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Physi001, BRangeMax = 240000, CRangeMin = 240001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 55, B_Min_Total_Exp = 36, C_Max_Total_Exp = 76, C_Min_Total_Exp = 59, D_Max_Total_Exp = 83, D_Min_Total_Exp = 72 });
                    // The COGSP ranges are low here (24–34, 25–31, 26–32), with C narrower than B.
                    // In FY2021 every COGSP field of this code is -1.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Pictu001, BRangeMax = 140000, CRangeMin = 140001, CRangeMax = 260000, DRangeMin = 260001, B_Max_COGSP = 34, B_Min_COGSP = 24, C_Max_COGSP = 31, C_Min_COGSP = 25, D_Max_COGSP = 32, D_Min_COGSP = 26, B_Max_Total_Exp = 77, B_Min_Total_Exp = 62, C_Max_Total_Exp = 78, C_Min_Total_Exp = 66, D_Max_Total_Exp = 84, D_Min_Total_Exp = 71 });
                    // B and D share the COGSP pair 33 to 39 this year. FY2021 moves this code's B
                    // pair to 34–41.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Pizza001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 39, B_Min_COGSP = 33, C_Max_COGSP = 42, C_Min_COGSP = 36, D_Max_COGSP = 39, D_Min_COGSP = 33, B_Max_Total_Exp = 87, B_Min_Total_Exp = 77, C_Max_Total_Exp = 88, C_Min_Total_Exp = 80, D_Max_Total_Exp = 94, D_Min_Total_Exp = 87 });
                    // B's Total_Exp range of 38 to 59 sits well below C's 75 to 86, leaving a
                    // 16-point gap between B's ceiling and C's floor.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Plast001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 59, B_Min_Total_Exp = 38, C_Max_Total_Exp = 86, C_Min_Total_Exp = 75, D_Max_Total_Exp = 93, D_Min_Total_Exp = 86 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Plumb001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 68, B_Min_Total_Exp = 52, C_Max_Total_Exp = 78, C_Min_Total_Exp = 64, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // This row carries COGSP pairs, while Print002 on the next row has -1 in all
                    // six COGSP fields. The boundaries also differ: 200,000 and 500,000 here
                    // against 300,000 and 900,000 there.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Print001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 43, B_Min_COGSP = 28, C_Max_COGSP = 42, C_Min_COGSP = 29, D_Max_COGSP = 46, D_Min_COGSP = 33, B_Max_Total_Exp = 81, B_Min_Total_Exp = 65, C_Max_Total_Exp = 86, C_Min_Total_Exp = 74, D_Max_Total_Exp = 91, D_Min_Total_Exp = 83 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Print002, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 78, B_Min_Total_Exp = 62, C_Max_Total_Exp = 87, C_Min_Total_Exp = 77, D_Max_Total_Exp = 91, D_Min_Total_Exp = 84 });
                    // B's COGSP pair (38 to 49) sits above C's (34 to 44), and D's floor of 33 is
                    // lower still, while Total_Exp rises by band. A value of 1,000,000 falls in C
                    // here.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Pubs001, BRangeMax = 750000, CRangeMin = 750001, CRangeMax = 2500000, DRangeMin = 2500001, B_Max_COGSP = 49, B_Min_COGSP = 38, C_Max_COGSP = 44, C_Min_COGSP = 34, D_Max_COGSP = 49, D_Min_COGSP = 33, B_Max_Total_Exp = 92, B_Min_Total_Exp = 83, C_Max_Total_Exp = 95, C_Min_Total_Exp = 88, D_Max_Total_Exp = 95, D_Min_Total_Exp = 89 });
                    // The COGSP pairs are nearly the same in both years; FY2021 changes only B's
                    // ceiling, from 38 to 39.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Resta001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 38, B_Min_COGSP = 32, C_Max_COGSP = 38, C_Min_COGSP = 33, D_Max_COGSP = 36, D_Min_COGSP = 31, B_Max_Total_Exp = 89, B_Min_Total_Exp = 80, C_Max_Total_Exp = 93, C_Min_Total_Exp = 86, D_Max_Total_Exp = 95, D_Min_Total_Exp = 90 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Road001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 74, B_Min_Total_Exp = 53, C_Max_Total_Exp = 84, C_Min_Total_Exp = 69, D_Max_Total_Exp = 92, D_Min_Total_Exp = 84 });
                    // B reaches 325,000, so 325,001 is the first C value, with Total_Exp 72 to 83.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Roofi001, BRangeMax = 325000, CRangeMin = 325001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 67, B_Min_Total_Exp = 47, C_Max_Total_Exp = 83, C_Min_Total_Exp = 72, D_Max_Total_Exp = 91, D_Min_Total_Exp = 83 });
                    // This row has -1 in every COGSP field and splits at 150,000 and 600,000.
                    // Sport002 on the next row splits at 250,000 and 750,000 and carries COGSP
                    // pairs.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Sport001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 64, B_Min_Total_Exp = 40, C_Max_Total_Exp = 79, C_Min_Total_Exp = 62, D_Max_Total_Exp = 88, D_Min_Total_Exp = 76 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Sport002, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 65, B_Min_COGSP = 50, C_Max_COGSP = 64, C_Min_COGSP = 53, D_Max_COGSP = 66, D_Min_COGSP = 59, B_Max_Total_Exp = 86, B_Min_Total_Exp = 73, C_Max_Total_Exp = 89, C_Min_Total_Exp = 81, D_Max_Total_Exp = 93, D_Min_Total_Exp = 87 });
                    // FY2021 raises this code's B Total_Exp ceiling from 83 to 84 while lowering
                    // its floor from 73 to 69.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Stati001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 59, B_Min_COGSP = 45, C_Max_COGSP = 61, C_Min_COGSP = 50, D_Max_COGSP = 64, D_Min_COGSP = 57, B_Max_Total_Exp = 83, B_Min_Total_Exp = 73, C_Max_Total_Exp = 90, C_Min_Total_Exp = 82, D_Max_Total_Exp = 92, D_Min_Total_Exp = 86 });
                    // FY2021 leaves this code's COGSP pairs unchanged except B's floor, which
                    // moves from 34 to 33.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Takea001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 42, B_Min_COGSP = 34, C_Max_COGSP = 42, C_Min_COGSP = 36, D_Max_COGSP = 40, D_Min_COGSP = 34, B_Max_Total_Exp = 86, B_Min_Total_Exp = 74, C_Max_Total_Exp = 89, C_Min_Total_Exp = 80, D_Max_Total_Exp = 94, D_Min_Total_Exp = 88 });
                    // D's Total_Exp pair of 82 to 91 is the same in FY2021, and no bound in this
                    // row moves by more than one point between the years.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Tilin001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 56, B_Min_Total_Exp = 38, C_Max_Total_Exp = 75, C_Min_Total_Exp = 60, D_Max_Total_Exp = 91, D_Min_Total_Exp = 82 });
                    // Both boundaries are low, at 100,000 and 200,000, so 250,000 is already D,
                    // with Total_Exp 70 to 82.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Timbe001, BRangeMax = 100000, CRangeMin = 100001, CRangeMax = 200000, DRangeMin = 200001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 61, B_Min_Total_Exp = 45, C_Max_Total_Exp = 66, C_Min_Total_Exp = 51, D_Max_Total_Exp = 82, D_Min_Total_Exp = 70 });
                    // D's COGSP range of 91 to 93 is the highest COGSP pair in the list, and
                    // FY2021 repeats both of this code's D pairs exactly.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Tobac001, BRangeMax = 700000, CRangeMin = 700001, CRangeMax = 1500000, DRangeMin = 1500001, B_Max_COGSP = 84, B_Min_COGSP = 75, C_Max_COGSP = 90, C_Min_COGSP = 86, D_Max_COGSP = 93, D_Min_COGSP = 91, B_Max_Total_Exp = 94, B_Min_Total_Exp = 88, C_Max_Total_Exp = 97, C_Min_Total_Exp = 94, D_Max_Total_Exp = 98, D_Min_Total_Exp = 96 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Towin001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 74, B_Min_Total_Exp = 57, C_Max_Total_Exp = 82, C_Min_Total_Exp = 70, D_Max_Total_Exp = 91, D_Min_Total_Exp = 81 });
                    // CRangeMax is 550,000, so 550,000 stays in C (Total_Exp 81 to 90) and 550,001
                    // falls in D (86 to 92).
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Toya001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 550000, DRangeMin = 550001, B_Max_COGSP = 62, B_Min_COGSP = 47, C_Max_COGSP = 62, C_Min_COGSP = 53, D_Max_COGSP = 65, D_Min_COGSP = 57, B_Max_Total_Exp = 84, B_Min_Total_Exp = 74, C_Max_Total_Exp = 90, C_Min_Total_Exp = 81, D_Max_Total_Exp = 92, D_Min_Total_Exp = 86 });
                    // B's Total_Exp span of 37 to 66 covers 29 points, the widest B span among
                    // this year's rows.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Tutor001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 800000, DRangeMin = 800001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 66, B_Min_Total_Exp = 37, C_Max_Total_Exp = 80, C_Min_Total_Exp = 62, D_Max_Total_Exp = 88, D_Min_Total_Exp = 73 });
                    // B reaches 1,000,000, second only to Pharm001's 1,500,000, so 2,000,000 falls
                    // in C here.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Tyre001, BRangeMax = 1000000, CRangeMin = 1000001, CRangeMax = 2500000, DRangeMin = 2500001, B_Max_COGSP = 65, B_Min_COGSP = 57, C_Max_COGSP = 64, C_Min_COGSP = 58, D_Max_COGSP = 67, D_Min_COGSP = 62, B_Max_Total_Exp = 92, B_Min_Total_Exp = 85, C_Max_Total_Exp = 94, C_Min_Total_Exp = 90, D_Max_Total_Exp = 95, D_Min_Total_Exp = 91 });
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Veter001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 800000, DRangeMin = 800001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 68, B_Min_Total_Exp = 49, C_Max_Total_Exp = 81, C_Min_Total_Exp = 67, D_Max_Total_Exp = 84, D_Min_Total_Exp = 75 });
                    // This code appears only in the FY2020 list. With C running to 15,000,000, its
                    // D Total_Exp fields are -1, as in Barbe001.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Video001, BRangeMax = 210000, CRangeMin = 210001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 73, B_Min_Total_Exp = 55, C_Max_Total_Exp = 91, C_Min_Total_Exp = 77, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    // In this last row of the year, the COGSP and Total_Exp ceilings both rise
                    // band by band: 45, 49, 57 and 82, 87, 92.
                    benchmarks.Add(new IndustryBenchmark { BusinessCode = Watch001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 45, B_Min_COGSP = 32, C_Max_COGSP = 49, C_Min_COGSP = 38, D_Max_COGSP = 57, D_Min_COGSP = 46, B_Max_Total_Exp = 82, B_Min_Total_Exp = 68, C_Max_Total_Exp = 87, C_Min_Total_Exp = 77, D_Max_Total_Exp = 92, D_Min_Total_Exp = 83 });

                    // The returned local list becomes the cached Value, so later reads get this
                    // same instance without rerunning the Add calls.
                    return benchmarks;
                })
            },
            new IndustryBenchmarks
            {
                Year = FY2021,
                Benchmarks = new Lazy<List<IndustryBenchmark>>(() => {
                    // This list is built the same way as FY2020's but independently, so a code
                    // found in both years has two separate row objects. The parentheses after
                    // IndustryBenchmark below call the same parameterless constructor that the
                    // FY2020 rows use without them.
                    var benchmarks = new List<IndustryBenchmark>();

                    // Each Total_Exp floor is one lower than in FY2020 (54, 67, 81) and the
                    // ceilings are unchanged. The range boundaries match FY2020 for every code
                    // except Archi001.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Airc001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 72, B_Min_Total_Exp = 54, C_Max_Total_Exp = 81, C_Min_Total_Exp = 67, D_Max_Total_Exp = 91, D_Min_Total_Exp = 81 });
                    // B's floor falls three points, from 52 to 49. The C floor holds at 63 and the
                    // D floor falls from 79 to 77.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Alarm001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 70, B_Min_Total_Exp = 49, C_Max_Total_Exp = 78, C_Min_Total_Exp = 63, D_Max_Total_Exp = 87, D_Min_Total_Exp = 77 });
                    // Raising BRangeMax to 190,000 is matched here by CRangeMin 190,001. Under
                    // these values 185,000 reads as B, with Total_Exp 28 to 54.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Archi001, BRangeMax = 190000, CRangeMin = 190001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 54, B_Min_Total_Exp = 28, C_Max_Total_Exp = 65, C_Min_Total_Exp = 40, D_Max_Total_Exp = 77, D_Min_Total_Exp = 61 });
                    // Every COGSP ceiling rises by one or two points (44, 45, 47), while every
                    // Total_Exp bound falls or holds.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Autom001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 44, B_Min_COGSP = 33, C_Max_COGSP = 45, C_Min_COGSP = 37, D_Max_COGSP = 47, D_Min_COGSP = 38, B_Max_Total_Exp = 75, B_Min_Total_Exp = 59, C_Max_Total_Exp = 84, C_Min_Total_Exp = 71, D_Max_Total_Exp = 88, D_Min_Total_Exp = 80 });
                    // D's COGSP floor stays at 27 from FY2020 and its ceiling moves to 35, so D
                    // still sits below C (33 to 38).
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Baker001, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 36, B_Min_COGSP = 30, C_Max_COGSP = 38, C_Min_COGSP = 33, D_Max_COGSP = 35, D_Min_COGSP = 27, B_Max_Total_Exp = 82, B_Min_Total_Exp = 71, C_Max_Total_Exp = 86, C_Min_Total_Exp = 76, D_Max_Total_Exp = 89, D_Min_Total_Exp = 81 });
                    // B matches FY2020 exactly (46 to 66); only C moves, to 67–82.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Barbe001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 66, B_Min_Total_Exp = 46, C_Max_Total_Exp = 82, C_Min_Total_Exp = 67, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    // B's floor drops six points, from 58 to 52, the largest change in this row.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Beaut001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 71, B_Min_Total_Exp = 52, C_Max_Total_Exp = 83, C_Min_Total_Exp = 70, D_Max_Total_Exp = 87, D_Min_Total_Exp = 76 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Block001, BRangeMax = 155000, CRangeMin = 155001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 61, B_Min_Total_Exp = 46, C_Max_Total_Exp = 80, C_Min_Total_Exp = 65, D_Max_Total_Exp = 88, D_Min_Total_Exp = 80 });
                    // The COGSP bounds move by at most one point each, while the Total_Exp bounds
                    // fall by three to eight.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Book001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 59, B_Min_COGSP = 36, C_Max_COGSP = 58, C_Min_COGSP = 48, D_Max_COGSP = 57, D_Min_COGSP = 54, B_Max_Total_Exp = 79, B_Min_Total_Exp = 63, C_Max_Total_Exp = 85, C_Min_Total_Exp = 75, D_Max_Total_Exp = 91, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Bottl001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 76, B_Min_COGSP = 64, C_Max_COGSP = 78, C_Min_COGSP = 72, D_Max_COGSP = 79, D_Min_COGSP = 74, B_Max_Total_Exp = 91, B_Min_Total_Exp = 78, C_Max_Total_Exp = 94, C_Min_Total_Exp = 90, D_Max_Total_Exp = 95, D_Min_Total_Exp = 91 });
                    // Every bound is one or two points lower than in FY2020 except D's ceiling,
                    // which is 86 in both years.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Brick001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 350000, DRangeMin = 350001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 49, B_Min_Total_Exp = 30, C_Max_Total_Exp = 72, C_Min_Total_Exp = 57, D_Max_Total_Exp = 86, D_Min_Total_Exp = 73 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Cabin001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 75, B_Min_Total_Exp = 58, C_Max_Total_Exp = 87, C_Min_Total_Exp = 75, D_Max_Total_Exp = 92, D_Min_Total_Exp = 84 });
                    // B's Total_Exp floor drops seven points, from 70 to 63, while C's ceiling
                    // rises from 89 to 90.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Cake001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 34, B_Min_COGSP = 25, C_Max_COGSP = 38, C_Min_COGSP = 30, D_Max_COGSP = 38, D_Min_COGSP = 29, B_Max_Total_Exp = 79, B_Min_Total_Exp = 63, C_Max_Total_Exp = 90, C_Min_Total_Exp = 76, D_Max_Total_Exp = 88, D_Min_Total_Exp = 80 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Carpe001, BRangeMax = 110000, CRangeMin = 110001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 54, B_Min_Total_Exp = 33, C_Max_Total_Exp = 72, C_Min_Total_Exp = 53, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // Only two bounds change from FY2020: B's ceiling goes from 46 to 47 and C's
                    // floor from 42 to 40. D repeats 64 to 79.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Carpe002, BRangeMax = 100000, CRangeMin = 100001, CRangeMax = 250000, DRangeMin = 250001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 47, B_Min_Total_Exp = 33, C_Max_Total_Exp = 60, C_Min_Total_Exp = 40, D_Max_Total_Exp = 79, D_Min_Total_Exp = 64 });
                    // B's COGSP floor drops from 32 to 29 while its ceiling rises from 43 to 44,
                    // widening B by four points.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Cater001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 44, B_Min_COGSP = 29, C_Max_COGSP = 41, C_Min_COGSP = 30, D_Max_COGSP = 41, D_Min_COGSP = 31, B_Max_Total_Exp = 76, B_Min_Total_Exp = 57, C_Max_Total_Exp = 86, C_Min_Total_Exp = 72, D_Max_Total_Exp = 90, D_Min_Total_Exp = 81 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Cemen001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 58, B_Min_Total_Exp = 38, C_Max_Total_Exp = 79, C_Min_Total_Exp = 66, D_Max_Total_Exp = 89, D_Min_Total_Exp = 77 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Chick001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 575000, DRangeMin = 575001, B_Max_COGSP = 45, B_Min_COGSP = 38, C_Max_COGSP = 48, C_Min_COGSP = 42, D_Max_COGSP = 48, D_Min_COGSP = 40, B_Max_Total_Exp = 89, B_Min_Total_Exp = 78, C_Max_Total_Exp = 88, C_Min_Total_Exp = 81, D_Max_Total_Exp = 91, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Child001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 62, B_Min_Total_Exp = 45, C_Max_Total_Exp = 81, C_Min_Total_Exp = 63, D_Max_Total_Exp = 85, D_Min_Total_Exp = 76 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Chiro001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 53, B_Min_Total_Exp = 36, C_Max_Total_Exp = 70, C_Min_Total_Exp = 54, D_Max_Total_Exp = 79, D_Min_Total_Exp = 64 });
                    // FY2020's C pair of 52–71 becomes 49–70, so for 120,000 the range read
                    // depends on which year's list is used.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Clean001, BRangeMax = 115000, CRangeMin = 115001, CRangeMax = 250000, DRangeMin = 250001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 55, B_Min_Total_Exp = 32, C_Max_Total_Exp = 70, C_Min_Total_Exp = 49, D_Max_Total_Exp = 85, D_Min_Total_Exp = 71 });
                    // C's ceiling drops seven points (73 to 66), while D's pair rises by one at
                    // each end, to 65–80.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Clean002, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 60, B_Min_Total_Exp = 41, C_Max_Total_Exp = 66, C_Min_Total_Exp = 49, D_Max_Total_Exp = 80, D_Min_Total_Exp = 65 });
                    // D's COGSP pair rises by one at each end (to 50–59), while every Total_Exp
                    // bound drops by one to four points.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Cloth001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 57, B_Min_COGSP = 42, C_Max_COGSP = 59, C_Min_COGSP = 48, D_Max_COGSP = 59, D_Min_COGSP = 50, B_Max_Total_Exp = 85, B_Min_Total_Exp = 71, C_Max_Total_Exp = 87, C_Min_Total_Exp = 77, D_Max_Total_Exp = 89, D_Min_Total_Exp = 81 });
                    // B's Total_Exp floor of 74 and C's of 80 are three and four points below
                    // FY2020's.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Coffe001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 42, B_Min_COGSP = 34, C_Max_COGSP = 41, C_Min_COGSP = 34, D_Max_COGSP = 38, D_Min_COGSP = 32, B_Max_Total_Exp = 86, B_Min_Total_Exp = 74, C_Max_Total_Exp = 90, C_Min_Total_Exp = 80, D_Max_Total_Exp = 92, D_Min_Total_Exp = 84 });
                    // B's COGSP pair moves up (to 42–59 from 39–55), while D's moves down by one
                    // at each end.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Compu001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 59, B_Min_COGSP = 42, C_Max_COGSP = 62, C_Min_COGSP = 45, D_Max_COGSP = 68, D_Min_COGSP = 52, B_Max_Total_Exp = 82, B_Min_Total_Exp = 66, C_Max_Total_Exp = 87, C_Min_Total_Exp = 72, D_Max_Total_Exp = 92, D_Min_Total_Exp = 83 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Concr001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 63, B_Min_Total_Exp = 38, C_Max_Total_Exp = 81, C_Min_Total_Exp = 68, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // B's Total_Exp pair drops to 74–85 from 80–88, and D stays -1 in all four
                    // fields.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Confe001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = 53, B_Min_COGSP = 42, C_Max_COGSP = 54, C_Min_COGSP = 44, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 85, B_Min_Total_Exp = 74, C_Max_Total_Exp = 89, C_Min_Total_Exp = 81, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    // Every bound falls by two to four points, and C still spans 46 to 68, a
                    // 22-point range.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Couri001, BRangeMax = 100000, CRangeMin = 100001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 53, B_Min_Total_Exp = 36, C_Max_Total_Exp = 68, C_Min_Total_Exp = 46, D_Max_Total_Exp = 88, D_Min_Total_Exp = 75 });
                    // B's COGSP floor drops from 37 to 35 while its ceiling rises from 48 to 52,
                    // and both B Total_Exp bounds fall, to 65–81.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Craft001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = 52, B_Min_COGSP = 35, C_Max_COGSP = 54, C_Min_COGSP = 43, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 81, B_Min_Total_Exp = 65, C_Max_Total_Exp = 86, C_Min_Total_Exp = 76, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Delic001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 60, B_Min_COGSP = 42, C_Max_COGSP = 63, C_Min_COGSP = 51, D_Max_COGSP = 67, D_Min_COGSP = 54, B_Max_Total_Exp = 86, B_Min_Total_Exp = 73, C_Max_Total_Exp = 88, C_Min_Total_Exp = 81, D_Max_Total_Exp = 91, D_Min_Total_Exp = 86 });
                    // C's ceiling drops eight points (72 to 64) and D's floor drops seven (71 to
                    // 64), so C's ceiling and D's floor now coincide at 64.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Deliv001, BRangeMax = 90000, CRangeMin = 90001, CRangeMax = 210000, DRangeMin = 210001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 52, B_Min_Total_Exp = 36, C_Max_Total_Exp = 64, C_Min_Total_Exp = 44, D_Max_Total_Exp = 81, D_Min_Total_Exp = 64 });
                    // B moves furthest: its floor falls from 51 to 43 and its ceiling from 70 to
                    // 63.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Denta001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 63, B_Min_Total_Exp = 43, C_Max_Total_Exp = 74, C_Min_Total_Exp = 60, D_Max_Total_Exp = 71, D_Min_Total_Exp = 57 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Denta002, BRangeMax = 435000, CRangeMin = 435001, CRangeMax = 815000, DRangeMin = 815001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 66, B_Min_Total_Exp = 48, C_Max_Total_Exp = 71, C_Min_Total_Exp = 64, D_Max_Total_Exp = 77, D_Min_Total_Exp = 65 });
                    // D's Total_Exp ceiling drops from 94 to 91, now equal to C's ceiling of 91.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Disco001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 53, B_Min_COGSP = 47, C_Max_COGSP = 52, C_Min_COGSP = 46, D_Max_COGSP = 54, D_Min_COGSP = 47, B_Max_Total_Exp = 86, B_Min_Total_Exp = 76, C_Max_Total_Exp = 91, C_Min_Total_Exp = 81, D_Max_Total_Exp = 91, D_Min_Total_Exp = 83 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Domes001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 67, B_Min_Total_Exp = 48, C_Max_Total_Exp = 77, C_Min_Total_Exp = 62, D_Max_Total_Exp = 90, D_Min_Total_Exp = 81 });
                    // D's floor drops seven points, from 63 to 56, while its ceiling stays at 76.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Drivi001, BRangeMax = 75000, CRangeMin = 75001, CRangeMax = 165000, DRangeMin = 165001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 49, B_Min_Total_Exp = 32, C_Max_Total_Exp = 55, C_Min_Total_Exp = 35, D_Max_Total_Exp = 76, D_Min_Total_Exp = 56 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Elect001, BRangeMax = 750000, CRangeMin = 750001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 62, B_Min_COGSP = 47, C_Max_COGSP = 67, C_Min_COGSP = 55, D_Max_COGSP = 72, D_Min_COGSP = 62, B_Max_Total_Exp = 86, B_Min_Total_Exp = 71, C_Max_Total_Exp = 92, C_Min_Total_Exp = 84, D_Max_Total_Exp = 94, D_Min_Total_Exp = 88 });
                    // Only B's ceiling rises (69 to 70); the other bounds hold or fall by one
                    // point.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Elect002, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 70, B_Min_Total_Exp = 52, C_Max_Total_Exp = 78, C_Min_Total_Exp = 63, D_Max_Total_Exp = 88, D_Min_Total_Exp = 77 });
                    // C's COGSP pair rises to 50–63 from 43–58, while its Total_Exp pair falls to
                    // 78–88 from 82–90.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Enter001, BRangeMax = 350000, CRangeMin = 350001, CRangeMax = 15000000, DRangeMin = 15000001, B_Max_COGSP = 54, B_Min_COGSP = 32, C_Max_COGSP = 63, C_Min_COGSP = 50, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 74, B_Min_Total_Exp = 47, C_Max_Total_Exp = 88, C_Min_Total_Exp = 78, D_Max_Total_Exp = -1, D_Min_Total_Exp = -1 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Fence001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 76, B_Min_Total_Exp = 60, C_Max_Total_Exp = 82, C_Min_Total_Exp = 73, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // C's COGSP pair of 44 to 49 is unchanged from FY2020, while B and D each gain
                    // one or two points on their COGSP bounds.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Fish001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 47, B_Min_COGSP = 41, C_Max_COGSP = 49, C_Min_COGSP = 44, D_Max_COGSP = 49, D_Min_COGSP = 42, B_Max_Total_Exp = 85, B_Min_Total_Exp = 77, C_Max_Total_Exp = 86, C_Min_Total_Exp = 77, D_Max_Total_Exp = 89, D_Min_Total_Exp = 81 });
                    // B's COGSP range widens to 54–70 from 57–68, and C's Total_Exp range rises to
                    // 87–93.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Fish002, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = 70, B_Min_COGSP = 54, C_Max_COGSP = 67, C_Min_COGSP = 55, D_Max_COGSP = 74, D_Min_COGSP = 64, B_Max_Total_Exp = 89, B_Min_Total_Exp = 80, C_Max_Total_Exp = 93, C_Min_Total_Exp = 87, D_Max_Total_Exp = 94, D_Min_Total_Exp = 89 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Floor001, BRangeMax = 800000, CRangeMin = 800001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 58, B_Min_COGSP = 41, C_Max_COGSP = 62, C_Min_COGSP = 51, D_Max_COGSP = 65, D_Min_COGSP = 53, B_Max_Total_Exp = 84, B_Min_Total_Exp = 66, C_Max_Total_Exp = 92, C_Min_Total_Exp = 85, D_Max_Total_Exp = 93, D_Min_Total_Exp = 89 });
                    // Every COGSP bound rises by one to three points (B 43–54, C 47–54, D 48–56),
                    // while the Total_Exp bounds fall or hold.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Flori001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 54, B_Min_COGSP = 43, C_Max_COGSP = 54, C_Min_COGSP = 47, D_Max_COGSP = 56, D_Min_COGSP = 48, B_Max_Total_Exp = 84, B_Min_Total_Exp = 72, C_Max_Total_Exp = 89, C_Min_Total_Exp = 80, D_Max_Total_Exp = 91, D_Min_Total_Exp = 83 });
                    // B's Total_Exp ceiling drops seven points, from 87 to 80, while B's COGSP
                    // ceiling rises from 55 to 58.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Footw001, BRangeMax = 180000, CRangeMin = 180001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 58, B_Min_COGSP = 41, C_Max_COGSP = 57, C_Min_COGSP = 47, D_Max_COGSP = 55, D_Min_COGSP = 49, B_Max_Total_Exp = 80, B_Min_Total_Exp = 69, C_Max_Total_Exp = 87, C_Min_Total_Exp = 74, D_Max_Total_Exp = 90, D_Min_Total_Exp = 82 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Fruit001, BRangeMax = 450000, CRangeMin = 450001, CRangeMax = 1100000, DRangeMin = 1100001, B_Max_COGSP = 70, B_Min_COGSP = 58, C_Max_COGSP = 73, C_Min_COGSP = 66, D_Max_COGSP = 76, D_Min_COGSP = 69, B_Max_Total_Exp = 89, B_Min_Total_Exp = 78, C_Max_Total_Exp = 92, C_Min_Total_Exp = 88, D_Max_Total_Exp = 95, D_Min_Total_Exp = 90 });
                    // B's Total_Exp floor falls four points, from 82 to 78, while C's pair of 91
                    // to 96 repeats FY2020.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Fuel001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 75, B_Min_COGSP = 63, C_Max_COGSP = 81, C_Min_COGSP = 70, D_Max_COGSP = 85, D_Min_COGSP = 77, B_Max_Total_Exp = 89, B_Min_Total_Exp = 78, C_Max_Total_Exp = 96, C_Min_Total_Exp = 91, D_Max_Total_Exp = 97, D_Min_Total_Exp = 94 });
                    // Every Total_Exp bound falls by one to five points; D's floor is 79, against
                    // 81 in FY2020.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Furni001, BRangeMax = 125000, CRangeMin = 125001, CRangeMax = 525000, DRangeMin = 525001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 69, B_Min_Total_Exp = 51, C_Max_Total_Exp = 80, C_Min_Total_Exp = 63, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // D's COGSP floor rises to 54 while its ceiling falls to 58, narrowing that
                    // pair from seven points to four.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Furni002, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = 58, B_Min_COGSP = 46, C_Max_COGSP = 60, C_Min_COGSP = 48, D_Max_COGSP = 58, D_Min_COGSP = 54, B_Max_Total_Exp = 86, B_Min_Total_Exp = 72, C_Max_Total_Exp = 89, C_Min_Total_Exp = 81, D_Max_Total_Exp = 92, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Garde001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 50, B_Min_COGSP = 32, C_Max_COGSP = 56, C_Min_COGSP = 41, D_Max_COGSP = 57, D_Min_COGSP = 47, B_Max_Total_Exp = 80, B_Min_Total_Exp = 65, C_Max_Total_Exp = 86, C_Min_Total_Exp = 76, D_Max_Total_Exp = 91, D_Min_Total_Exp = 84 });
                    // C and D now share a COGSP ceiling of 58, where FY2020 had 55 and 56.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Gift001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 56, B_Min_COGSP = 41, C_Max_COGSP = 58, C_Min_COGSP = 49, D_Max_COGSP = 58, D_Min_COGSP = 50, B_Max_Total_Exp = 83, B_Min_Total_Exp = 73, C_Max_Total_Exp = 88, C_Min_Total_Exp = 79, D_Max_Total_Exp = 90, D_Min_Total_Exp = 82 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Glazi001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 66, B_Min_Total_Exp = 47, C_Max_Total_Exp = 78, C_Min_Total_Exp = 66, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // Four of the six COGSP bounds fall by one or two points, while C's and D's
                    // ceilings hold at 75 and 78.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Groce001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 950000, DRangeMin = 950001, B_Max_COGSP = 73, B_Min_COGSP = 63, C_Max_COGSP = 75, C_Min_COGSP = 68, D_Max_COGSP = 78, D_Min_COGSP = 72, B_Max_Total_Exp = 91, B_Min_Total_Exp = 83, C_Max_Total_Exp = 94, C_Min_Total_Exp = 89, D_Max_Total_Exp = 96, D_Min_Total_Exp = 92 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Haird001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 61, B_Min_Total_Exp = 42, C_Max_Total_Exp = 78, C_Min_Total_Exp = 62, D_Max_Total_Exp = 85, D_Min_Total_Exp = 74 });
                    // B's COGSP ceiling rises three points, from 64 to 67, while its floor holds
                    // at 51.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Hardw001, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = 67, B_Min_COGSP = 51, C_Max_COGSP = 67, C_Min_COGSP = 58, D_Max_COGSP = 70, D_Min_COGSP = 63, B_Max_Total_Exp = 88, B_Min_Total_Exp = 75, C_Max_Total_Exp = 90, C_Min_Total_Exp = 83, D_Max_Total_Exp = 93, D_Min_Total_Exp = 87 });
                    // B's floor drops seven points (49 to 42), widening B's Total_Exp range to 24
                    // points.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Healt001, BRangeMax = 175000, CRangeMin = 175001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 66, B_Min_Total_Exp = 42, C_Max_Total_Exp = 82, C_Min_Total_Exp = 68, D_Max_Total_Exp = 85, D_Min_Total_Exp = 73 });
                    // B's Total_Exp floor drops six points to 72, and D's COGSP ceiling falls from
                    // 69 to 66.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Healt002, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 64, B_Min_COGSP = 49, C_Max_COGSP = 65, C_Min_COGSP = 56, D_Max_COGSP = 66, D_Min_COGSP = 59, B_Max_Total_Exp = 87, B_Min_Total_Exp = 72, C_Max_Total_Exp = 91, C_Min_Total_Exp = 83, D_Max_Total_Exp = 93, D_Min_Total_Exp = 87 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Homew001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = 57, B_Min_COGSP = 42, C_Max_COGSP = 59, C_Min_COGSP = 50, D_Max_COGSP = 62, D_Min_COGSP = 51, B_Max_Total_Exp = 86, B_Min_Total_Exp = 72, C_Max_Total_Exp = 88, C_Min_Total_Exp = 79, D_Max_Total_Exp = 91, D_Min_Total_Exp = 83 });
                    // C and D now share a Total_Exp ceiling of 89, with D's floor of 80 one point
                    // below C's 81.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Icec001, BRangeMax = 275000, CRangeMin = 275001, CRangeMax = 475000, DRangeMin = 475001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 82, B_Min_Total_Exp = 64, C_Max_Total_Exp = 89, C_Min_Total_Exp = 81, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // B's Total_Exp floor drops four points to 74, and its ceiling of 89 now
                    // equals C's ceiling.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Kebab001, BRangeMax = 170000, CRangeMin = 170001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = 49, B_Min_COGSP = 38, C_Max_COGSP = 49, C_Min_COGSP = 41, D_Max_COGSP = 48, D_Min_COGSP = 41, B_Max_Total_Exp = 89, B_Min_Total_Exp = 74, C_Max_Total_Exp = 89, C_Min_Total_Exp = 82, D_Max_Total_Exp = 90, D_Min_Total_Exp = 83 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Lands001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 68, B_Min_Total_Exp = 50, C_Max_Total_Exp = 82, C_Min_Total_Exp = 69, D_Max_Total_Exp = 89, D_Min_Total_Exp = 79 });
                    // D's floor drops seven points, from 79 to 72, giving D a 17-point range from
                    // 72 to 89.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Laund001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 76, B_Min_Total_Exp = 62, C_Max_Total_Exp = 80, C_Min_Total_Exp = 67, D_Max_Total_Exp = 89, D_Min_Total_Exp = 72 });
                    // Every COGSP bound rises by two to six points; for example, B becomes 55–64
                    // from 49–58.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Lawn001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1400000, DRangeMin = 1400001, B_Max_COGSP = 64, B_Min_COGSP = 55, C_Max_COGSP = 67, C_Min_COGSP = 61, D_Max_COGSP = 71, D_Min_COGSP = 67, B_Max_Total_Exp = 88, B_Min_Total_Exp = 80, C_Max_Total_Exp = 92, C_Min_Total_Exp = 86, D_Max_Total_Exp = 93, D_Min_Total_Exp = 88 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Lawn002, BRangeMax = 90000, CRangeMin = 90001, CRangeMax = 175000, DRangeMin = 175001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 56, B_Min_Total_Exp = 38, C_Max_Total_Exp = 66, C_Min_Total_Exp = 46, D_Max_Total_Exp = 80, D_Min_Total_Exp = 64 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Machi001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 69, B_Min_Total_Exp = 47, C_Max_Total_Exp = 77, C_Min_Total_Exp = 60, D_Max_Total_Exp = 90, D_Min_Total_Exp = 79 });
                    // B's Total_Exp pair falls by five and six points (to 64–80), the largest
                    // moves in this row.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Manch001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 56, B_Min_COGSP = 40, C_Max_COGSP = 57, C_Min_COGSP = 46, D_Max_COGSP = 58, D_Min_COGSP = 50, B_Max_Total_Exp = 80, B_Min_Total_Exp = 64, C_Max_Total_Exp = 87, C_Min_Total_Exp = 74, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // This row sits between Manch001 and Motor001 rather than between Footw001 and
                    // Fruit001, so this year's list is not in code order. A search by code has to
                    // scan or sort instead of relying on position.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Fresh001, BRangeMax = 450000, CRangeMin = 450001, CRangeMax = 850000, DRangeMin = 850001, B_Max_COGSP = 72, B_Min_COGSP = 63, C_Max_COGSP = 70, C_Min_COGSP = 63, D_Max_COGSP = 71, D_Min_COGSP = 64, B_Max_Total_Exp = 92, B_Min_Total_Exp = 85, C_Max_Total_Exp = 92, C_Min_Total_Exp = 86, D_Max_Total_Exp = 94, D_Min_Total_Exp = 89 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Motor001, BRangeMax = 400000, CRangeMin = 400001, CRangeMax = 1250000, DRangeMin = 1250001, B_Max_COGSP = 62, B_Min_COGSP = 46, C_Max_COGSP = 64, C_Min_COGSP = 53, D_Max_COGSP = 66, D_Min_COGSP = 59, B_Max_Total_Exp = 85, B_Min_Total_Exp = 72, C_Max_Total_Exp = 90, C_Min_Total_Exp = 81, D_Max_Total_Exp = 92, D_Min_Total_Exp = 86 });
                    // B's COGSP ceiling falls from 80 to 78 and its floor from 64 to 62, while the
                    // D COGSP pair of 78 to 85 repeats FY2020.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Motor002, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1500000, DRangeMin = 1500001, B_Max_COGSP = 78, B_Min_COGSP = 62, C_Max_COGSP = 82, C_Min_COGSP = 70, D_Max_COGSP = 85, D_Min_COGSP = 78, B_Max_Total_Exp = 88, B_Min_Total_Exp = 75, C_Max_Total_Exp = 93, C_Min_Total_Exp = 87, D_Max_Total_Exp = 96, D_Min_Total_Exp = 92 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Music001, BRangeMax = 275000, CRangeMin = 275001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 61, B_Min_COGSP = 39, C_Max_COGSP = 61, C_Min_COGSP = 51, D_Max_COGSP = 70, D_Min_COGSP = 63, B_Max_Total_Exp = 79, B_Min_Total_Exp = 67, C_Max_Total_Exp = 88, C_Min_Total_Exp = 77, D_Max_Total_Exp = 91, D_Min_Total_Exp = 88 });
                    // Total_Exp is kept with small changes (B becomes 79–89 from 82–89), but every
                    // COGSP field is now -1.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Newsa001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 89, B_Min_Total_Exp = 79, C_Max_Total_Exp = 92, C_Min_Total_Exp = 85, D_Max_Total_Exp = 95, D_Min_Total_Exp = 90 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Paint001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 54, B_Min_Total_Exp = 37, C_Max_Total_Exp = 76, C_Min_Total_Exp = 60, D_Max_Total_Exp = 88, D_Min_Total_Exp = 77 });
                    // C's floor drops four points, from 58 to 54, while D's pair of 75 to 88
                    // repeats FY2020.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Panel001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 300000, DRangeMin = 300001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 69, B_Min_Total_Exp = 49, C_Max_Total_Exp = 74, C_Min_Total_Exp = 54, D_Max_Total_Exp = 88, D_Min_Total_Exp = 75 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Pest001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 400000, DRangeMin = 400001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 63, B_Min_Total_Exp = 43, C_Max_Total_Exp = 68, C_Min_Total_Exp = 47, D_Max_Total_Exp = 82, D_Min_Total_Exp = 66 });
                    // B's COGSP floor falls from 41 to 38 while its ceiling rises from 54 to 57,
                    // widening B to 19 points.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Pets001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 57, B_Min_COGSP = 38, C_Max_COGSP = 62, C_Min_COGSP = 49, D_Max_COGSP = 65, D_Min_COGSP = 56, B_Max_Total_Exp = 80, B_Min_Total_Exp = 61, C_Max_Total_Exp = 87, C_Min_Total_Exp = 76, D_Max_Total_Exp = 92, D_Min_Total_Exp = 86 });
                    // Every bound either holds or moves by one point from FY2020.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Pharm001, BRangeMax = 1500000, CRangeMin = 1500001, CRangeMax = 3500000, DRangeMin = 3500001, B_Max_COGSP = 64, B_Min_COGSP = 60, C_Max_COGSP = 65, C_Min_COGSP = 61, D_Max_COGSP = 68, D_Min_COGSP = 64, B_Max_Total_Exp = 92, B_Min_Total_Exp = 86, C_Max_Total_Exp = 93, C_Min_Total_Exp = 88, D_Max_Total_Exp = 94, D_Min_Total_Exp = 89 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Physi001, BRangeMax = 240000, CRangeMin = 240001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 52, B_Min_Total_Exp = 32, C_Max_Total_Exp = 71, C_Min_Total_Exp = 54, D_Max_Total_Exp = 80, D_Min_Total_Exp = 69 });
                    // COGSP is -1 throughout this year, and C's Total_Exp ceiling of 72 sits below
                    // B's 74.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Pictu001, BRangeMax = 140000, CRangeMin = 140001, CRangeMax = 260000, DRangeMin = 260001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 74, B_Min_Total_Exp = 57, C_Max_Total_Exp = 72, C_Min_Total_Exp = 59, D_Max_Total_Exp = 81, D_Min_Total_Exp = 67 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Pizza001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 41, B_Min_COGSP = 34, C_Max_COGSP = 42, C_Min_COGSP = 36, D_Max_COGSP = 39, D_Min_COGSP = 33, B_Max_Total_Exp = 85, B_Min_Total_Exp = 77, C_Max_Total_Exp = 88, C_Min_Total_Exp = 78, D_Max_Total_Exp = 93, D_Min_Total_Exp = 86 });
                    // D's pair of 86 to 93 repeats FY2020, while B's ceiling rises by one to 60
                    // and its floor falls to 37.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Plast001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 1000000, DRangeMin = 1000001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 60, B_Min_Total_Exp = 37, C_Max_Total_Exp = 85, C_Min_Total_Exp = 73, D_Max_Total_Exp = 93, D_Min_Total_Exp = 86 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Plumb001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 69, B_Min_Total_Exp = 51, C_Max_Total_Exp = 78, C_Min_Total_Exp = 63, D_Max_Total_Exp = 88, D_Min_Total_Exp = 78 });
                    // B's Total_Exp ceiling drops four points to 77, while its COGSP ceiling holds
                    // at 43.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Print001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = 43, B_Min_COGSP = 26, C_Max_COGSP = 43, C_Min_COGSP = 28, D_Max_COGSP = 47, D_Min_COGSP = 34, B_Max_Total_Exp = 77, B_Min_Total_Exp = 64, C_Max_Total_Exp = 85, C_Min_Total_Exp = 72, D_Max_Total_Exp = 90, D_Min_Total_Exp = 80 });
                    // Every bound falls by one to four points, with B's and D's floors dropping
                    // the most at four points each.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Print002, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 75, B_Min_Total_Exp = 58, C_Max_Total_Exp = 86, C_Min_Total_Exp = 76, D_Max_Total_Exp = 89, D_Min_Total_Exp = 80 });
                    // D's COGSP pair drops to 32–45 from 33–49, and C's Total_Exp floor drops from
                    // 88 to 84.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Pubs001, BRangeMax = 750000, CRangeMin = 750001, CRangeMax = 2500000, DRangeMin = 2500001, B_Max_COGSP = 48, B_Min_COGSP = 35, C_Max_COGSP = 43, C_Min_COGSP = 34, D_Max_COGSP = 45, D_Min_COGSP = 32, B_Max_Total_Exp = 90, B_Min_Total_Exp = 78, C_Max_Total_Exp = 92, C_Min_Total_Exp = 84, D_Max_Total_Exp = 92, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Resta001, BRangeMax = 500000, CRangeMin = 500001, CRangeMax = 2000000, DRangeMin = 2000001, B_Max_COGSP = 39, B_Min_COGSP = 32, C_Max_COGSP = 38, C_Min_COGSP = 33, D_Max_COGSP = 36, D_Min_COGSP = 31, B_Max_Total_Exp = 88, B_Min_Total_Exp = 77, C_Max_Total_Exp = 91, C_Min_Total_Exp = 82, D_Max_Total_Exp = 92, D_Min_Total_Exp = 86 });
                    // C's floor drops five points, from 69 to 64, while D's ceiling stays at 92.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Road001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 71, B_Min_Total_Exp = 49, C_Max_Total_Exp = 82, C_Min_Total_Exp = 64, D_Max_Total_Exp = 92, D_Min_Total_Exp = 82 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Roofi001, BRangeMax = 325000, CRangeMin = 325001, CRangeMax = 900000, DRangeMin = 900001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 65, B_Min_Total_Exp = 45, C_Max_Total_Exp = 82, C_Min_Total_Exp = 69, D_Max_Total_Exp = 90, D_Min_Total_Exp = 82 });
                    // Every bound falls by four to seven points, and D's floor drops the most,
                    // from 76 to 69.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Sport001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 60, B_Min_Total_Exp = 36, C_Max_Total_Exp = 75, C_Min_Total_Exp = 58, D_Max_Total_Exp = 83, D_Min_Total_Exp = 69 });
                    // Each COGSP bound rises or holds except B's floor, which moves from 50 to 49.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Sport002, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 65, B_Min_COGSP = 49, C_Max_COGSP = 65, C_Min_COGSP = 54, D_Max_COGSP = 68, D_Min_COGSP = 60, B_Max_Total_Exp = 85, B_Min_Total_Exp = 71, C_Max_Total_Exp = 89, C_Min_Total_Exp = 80, D_Max_Total_Exp = 91, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Stati001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 57, B_Min_COGSP = 41, C_Max_COGSP = 61, C_Min_COGSP = 51, D_Max_COGSP = 62, D_Min_COGSP = 53, B_Max_Total_Exp = 84, B_Min_Total_Exp = 69, C_Max_Total_Exp = 88, C_Min_Total_Exp = 82, D_Max_Total_Exp = 90, D_Min_Total_Exp = 85 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Takea001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = 42, B_Min_COGSP = 33, C_Max_COGSP = 42, C_Min_COGSP = 36, D_Max_COGSP = 40, D_Min_COGSP = 34, B_Max_Total_Exp = 83, B_Min_Total_Exp = 70, C_Max_Total_Exp = 87, C_Min_Total_Exp = 76, D_Max_Total_Exp = 92, D_Min_Total_Exp = 84 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Tilin001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 600000, DRangeMin = 600001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 55, B_Min_Total_Exp = 38, C_Max_Total_Exp = 76, C_Min_Total_Exp = 59, D_Max_Total_Exp = 91, D_Min_Total_Exp = 82 });
                    // D's floor drops seven points, from 70 to 63, while the other bounds hold or
                    // move by one or two.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Timbe001, BRangeMax = 100000, CRangeMin = 100001, CRangeMax = 200000, DRangeMin = 200001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 61, B_Min_Total_Exp = 44, C_Max_Total_Exp = 65, C_Min_Total_Exp = 49, D_Max_Total_Exp = 81, D_Min_Total_Exp = 63 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Tobac001, BRangeMax = 700000, CRangeMin = 700001, CRangeMax = 1500000, DRangeMin = 1500001, B_Max_COGSP = 85, B_Min_COGSP = 77, C_Max_COGSP = 91, C_Min_COGSP = 85, D_Max_COGSP = 93, D_Min_COGSP = 91, B_Max_Total_Exp = 94, B_Min_Total_Exp = 89, C_Max_Total_Exp = 97, C_Min_Total_Exp = 94, D_Max_Total_Exp = 98, D_Min_Total_Exp = 96 });
                    // C's floor drops six points (70 to 64), while B's floor of 57 and D's ceiling
                    // of 91 hold.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Towin001, BRangeMax = 200000, CRangeMin = 200001, CRangeMax = 500000, DRangeMin = 500001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 72, B_Min_Total_Exp = 57, C_Max_Total_Exp = 79, C_Min_Total_Exp = 64, D_Max_Total_Exp = 91, D_Min_Total_Exp = 80 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Toya001, BRangeMax = 150000, CRangeMin = 150001, CRangeMax = 550000, DRangeMin = 550001, B_Max_COGSP = 63, B_Min_COGSP = 48, C_Max_COGSP = 65, C_Min_COGSP = 53, D_Max_COGSP = 65, D_Min_COGSP = 58, B_Max_Total_Exp = 83, B_Min_Total_Exp = 73, C_Max_Total_Exp = 89, C_Min_Total_Exp = 79, D_Max_Total_Exp = 90, D_Min_Total_Exp = 83 });
                    // B's Total_Exp pair widens to 30 points (33 to 63), from 29 in FY2020.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Tutor001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 800000, DRangeMin = 800001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 63, B_Min_Total_Exp = 33, C_Max_Total_Exp = 79, C_Min_Total_Exp = 58, D_Max_Total_Exp = 84, D_Min_Total_Exp = 68 });
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Tyre001, BRangeMax = 1000000, CRangeMin = 1000001, CRangeMax = 2500000, DRangeMin = 2500001, B_Max_COGSP = 67, B_Min_COGSP = 57, C_Max_COGSP = 66, C_Min_COGSP = 59, D_Max_COGSP = 68, D_Min_COGSP = 62, B_Max_Total_Exp = 91, B_Min_Total_Exp = 84, C_Max_Total_Exp = 94, C_Min_Total_Exp = 89, D_Max_Total_Exp = 94, D_Min_Total_Exp = 90 });
                    // C's floor drops five points to 62, while B's ceiling holds at 68.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Veter001, BRangeMax = 300000, CRangeMin = 300001, CRangeMax = 800000, DRangeMin = 800001, B_Max_COGSP = -1, B_Min_COGSP = -1, C_Max_COGSP = -1, C_Min_COGSP = -1, D_Max_COGSP = -1, D_Min_COGSP = -1, B_Max_Total_Exp = 68, B_Min_Total_Exp = 47, C_Max_Total_Exp = 79, C_Min_Total_Exp = 62, D_Max_Total_Exp = 83, D_Min_Total_Exp = 72 });
                    // In this last row of FY2021, every COGSP bound rises by one to three points
                    // while every Total_Exp bound falls by one to five.
                    benchmarks.Add(new IndustryBenchmark() { BusinessCode = Watch001, BRangeMax = 250000, CRangeMin = 250001, CRangeMax = 750000, DRangeMin = 750001, B_Max_COGSP = 48, B_Min_COGSP = 33, C_Max_COGSP = 52, C_Min_COGSP = 39, D_Max_COGSP = 58, D_Min_COGSP = 47, B_Max_Total_Exp = 80, B_Min_Total_Exp = 65, C_Max_Total_Exp = 84, C_Min_Total_Exp = 72, D_Max_Total_Exp = 90, D_Min_Total_Exp = 81 });

                    // This ends the FY2021 factory with 100 rows, one fewer than FY2020, because
                    // Video001 has no row here. A search for that code in this year's list finds
                    // nothing.
                    return benchmarks;
                })
            }
        };
    }
}
