/*
 * Enum of deployment targets with one member, Production. Its Environment attribute supplies the
 * type, both hosts and the codes-table base URL.
 */
using System;
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Common
{
    public enum Environment
    {
        [Environment(EnvironmentType.Standard, "https://secure.portal.example", "https://www.portal.example", "https://secure.portal.example/cdn/static-data/codes-tables/")]
        Production,
    }
}
