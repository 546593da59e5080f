namespace Galsarel.Direct.CEC
{
    /// <summary>
    /// Product entry of a policy; lowercase names match the JSON keys.
    /// </summary>
    public class CECProduct
    {
        public string id { get; set; }
        public string name { get; set; }

        public CECProduct()
        {
        }
    }
}
