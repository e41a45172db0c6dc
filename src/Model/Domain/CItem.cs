namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    /// <summary>
    /// This class stores the definition values for an item. 
    /// </summary>
    public class CItem
    {
		/// <summary>
		/// Wraps an inventory actor. IsCombineSelected marks it as picked for combining.
		/// </summary>
		private CActor m_pCActor;
		private bool m_bIsCombineSelected;

        public CItem()
        {

        }

		public CActor Actor
		{
			get
			{
				return m_pCActor;
			}
			set
			{
				m_pCActor = value;
			}
		}

		public bool IsCombineSelected
		{
			get
			{
				return m_bIsCombineSelected;
			}
			set
			{
				m_bIsCombineSelected = value;
			}
		}

    }
}
