namespace FenbeTix.Model.Payment
{
    public enum ReceiptType
    {
        Approval,
        Cancel
    }
}
