using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// An enumeration detailing the 'file' name which should be used when getting the appropriate Codes Table
    /// </summary>
    /// <remarks>
    /// The Path attribute indicates the full path for the Codes Table resource; many codes tables share the same
    /// dataset (which is stored in a common file e.g. generic/LDOVCIT.json), however
    /// the Path attribute identifies the code table for which data must be extracted into file
    ///
    /// The Mapping attribute is used for cases where a dataset is stored in a file; however, the properties in
    /// the source dataset do not conform to the "standard" we use for decode data
    /// e.g. generic/LDOVCIT.json
    /// </remarks>
    public enum CodesTableName
    {
        /// <summary>
        /// This is the only entry without a Mapping, so by the remarks above its file already uses
        /// the standard decode property names. It is also the only path under generic/.
        /// </summary>
        [Attributes.Path("generic/ATOONLINE_ACC_TYPE.json")]
        ATOONLINE_ACC_TYPE,

        /// <summary>
        /// This Mapping sets no Filter, unlike the entries below.
        /// </summary>
        [Attributes.Path("TC1COUNTR.json")]
        [Attributes.Mapping(Code = "CD_ADDR_COUNTRY", Decode = "DC_ADDR_COUNTRY")]
        TC1COUNTR,

        [Attributes.Path("TC1TNAME.json")]
        [Attributes.Mapping(Code = "CD_TYPE_NAME", Decode = "DC_TYPE_NAME", Filter = "IN_TYPE_NAME")]
        TC1TNAME,

        [Attributes.Path("TCTGCDDCD.json")]
        [Attributes.Mapping(Code = "CD_ICP_KEY_GCDDCD", Decode = "DC_VALUE_GCDDCD", Filter = "CD_TYPE_GCDDCD")]
        TCTGCDDCD,

        /// <summary>
        /// Code and Filter name the same source property here, and again in TC1CHNL.
        /// </summary>
        [Attributes.Path("TC1TCMCTN.json")]
        [Attributes.Mapping(Code = "CD_TYPE_CMNCTN", Decode = "DC_CMNCTN_LONG", Filter = "CD_TYPE_CMNCTN")]
        TC1TCMCTN,

        [Attributes.Path("TC1CHNL.json")]
        [Attributes.Mapping(Code = "CD_TYPE_CHNL", Decode = "DC_CHNL_LONG", Filter = "CD_TYPE_CHNL")]
        TC1CHNL
    }

    /// <summary>
    /// A generic interface to interact to read Codes Tables from a datasource and mapping them to <see cref="Models.Decode"/>
    /// </summary>
    public interface ICodesTablesServiceClient
    {
        /// <summary>
        /// Gets the specified codes table
        /// </summary>
        Task<HttpResponseMessage> GetCodesTable(CodesTableName codesTableName);
    }
}
