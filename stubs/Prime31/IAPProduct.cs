// Stand-in for Prime31's IAPProduct: the data of one store product, as the billing stand-in answers it.
namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public string title;
		public string price;
		public string description;

		public IAPProduct(string productId, string title, string price, string description)
		{
			this.productId = productId;
			this.title = title;
			this.price = price;
			this.description = description;
		}

		public override string ToString()
		{
			return string.Format("<IAPProduct> productId: {0}, title: {1}, price: {2}, description: {3}",
				productId, title, price, description);
		}
	}
}
