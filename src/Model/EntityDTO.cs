/*
 * Serves a fixed XML document of thirteen records. The Search action of the Entity model
 * controller creates an EntityDTO and returns this text, and the asynchronous handler writes it to
 * the response.
 */
namespace ALRALIA.Model
{
    /// <summary>
    /// Holds no fields, so every instance produces the same text.
    /// </summary>
    public class EntityDTO
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EntityDTO()
        { }

        /// <summary>
        /// Reads no input and builds nothing at run time. Each call returns the same literal, so
        /// the parameters passed to Search cannot filter, sort or page the result.
        /// </summary>
        public string ToXml()
        {
            // The verbatim string uses single-quoted attributes, so no quotes need doubling. The
            // root rows element states page 1 of total 1 and records 13, which matches the
            // thirteen row elements, ids 13 down to 1. Three userdata elements carry named totals.
            // Each row has seven cells in a fixed order: id, date, client name, three numeric
            // amounts and a free-text note. Client and note cells are wrapped in CDATA, so
            // characters such as ampersands would need no escaping.
            return
            @"<?xml version='1.0' encoding='utf-8'?><rows>  <page>1</page>  <total>1</total>  <records>13</records>  <userdata name='tamount'>3820.00</userdata>  <userdata name='ttax'>462.00</userdata>  <userdata name='ttotal'>4284.00</userdata>  <row id='13'>    <cell>13</cell>    <cell>2007-10-06</cell>    <cell><![CDATA[Client 3]]></cell>    <cell>1000.00</cell>    <cell>0.00</cell>    <cell>1000.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='12'>    <cell>12</cell>    <cell>2007-10-06</cell>    <cell><![CDATA[Client 2]]></cell>    <cell>700.00</cell>    <cell>140.00</cell>    <cell>840.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='11'>    <cell>11</cell>    <cell>      2007-10-06    </cell>    <cell><![CDATA[Client 1]]></cell>    <cell>600.00</cell>    <cell>120.00</cell>    <cell>720.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='10'>    <cell>10</cell>    <cell>2007-10-06</cell>    <cell><![CDATA[Client 2]]></cell>    <cell>100.00</cell>    <cell>20.00</cell>    <cell>120.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='9'>    <cell>9</cell>    <cell>2007-10-06</cell>    <cell><![CDATA[Client 1]]></cell>    <cell>200.00</cell>    <cell>40.00</cell>    <cell>240.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='8'>    <cell>8</cell>    <cell>2007-10-06</cell>    <cell><![CDATA[Client 3]]></cell>    <cell>200.00</cell>    <cell>0.00</cell>    <cell>200.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='7'>    <cell>7</cell>    <cell>2007-10-05</cell>    <cell><![CDATA[Client 2]]></cell>    <cell>120.00</cell>    <cell>12.00</cell>    <cell>134.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='6'>    <cell>6</cell>    <cell>2007-10-05</cell>    <cell><![CDATA[Client 1]]></cell>    <cell>50.00</cell>    <cell>10.00</cell>    <cell>60.00</cell>    <cell><![CDATA[]]></cell>  </row>  <row id='5'>    <cell>5</cell>    <cell>2007-10-05</cell>    <cell><![CDATA[Client 3]]></cell>    <cell>100.00</cell>    <cell>0.00</cell>    <cell>100.00</cell>    <cell><![CDATA[no tax at all]]></cell>  </row>  <row id='4'>    <cell>4</cell>    <cell>2007-10-04</cell>    <cell><![CDATA[Client 3]]></cell>    <cell>150.00</cell>    <cell>0.00</cell>    <cell>150.00</cell>    <cell><![CDATA[no tax]]></cell>  </row>    <row id='3'>    <cell>3</cell>    <cell>2007-10-03</cell>    <cell><![CDATA[Client 3]]></cell>    <cell>153.00</cell>    <cell>0.00</cell>    <cell>153.00</cell>    <cell><![CDATA[no tax in 3]]></cell>  </row>    <row id='2'>    <cell>2</cell>    <cell>2007-10-02</cell>    <cell><![CDATA[Client 2]]></cell>    <cell>152.00</cell>    <cell>0.00</cell>    <cell>152.00</cell>    <cell><![CDATA[no tax in 2]]></cell>  </row>  <row id='1'>    <cell>1</cell>    <cell>2007-10-01</cell>    <cell><![CDATA[Client 1]]></cell>    <cell>152.00</cell>    <cell>0.00</cell>    <cell>152.00</cell>    <cell><![CDATA[no tax in 2]]></cell>  </row></rows>";
        }        
    }
}
