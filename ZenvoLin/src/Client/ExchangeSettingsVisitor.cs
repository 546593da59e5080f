/*
 * A field visitor that acts only on string fields: when a string field's display name is exactly
 * "Exchange Server", it writes a fixed server address into it through the field's read-write view.
 * Every other field kind is left unchanged.
 */
namespace ZenvoLin.Client 
{
	public class ExchangeSettingsVisitor: IFieldVisitor 
	{
		public ExchangeSettingsVisitor()
		{
		}

		public override void visitBoolField(IBoolField field) 
		{
		}

		public override void visitChoiceField(IChoiceField field) 
		{
		}

		public override void visitDateTimeField(IDateTimeField field) 
		{
		}

		public override void visitIntField(IIntField field) 
		{
		}

		public override void visitMetaLinkField(IMetaLinkField field) 
		{
		}

		public override void visitNumberField(INumberField field) 
		{
		}
	
		public override void visitStringField(IStringField field) 
		{
			if (field.getDisplayName().std_str() == "Exchange Server") {
				field.getRWField().setValue(new SyncString("https://exchange.example/ews/exchange.asmx"));
			}
		}

		public override void visitVersionField(IVersionField field) 
		{
		}	
	}
} 
