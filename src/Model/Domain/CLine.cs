/*
 * Holds one line of dialogue: its text, voice-over file and volume, and links by OID to the next
 * line, a fast-forward target, a command-override target and the next conversation. It also holds
 * commands to run before and after the line and an optional answer list. Nothing here resolves
 * those OIDs; they are plain integers that other code follows.
 */
using System.Collections.Generic;
using VELRALIX.TrailerParkKingEp2.Model.Commands;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
	public class 
		CLine
	{
		int				m_iOID						= 0;
        string			m_sText						= null;
        string			m_sVoiceOverFileName		= null;
		/// <summary>
		/// Defaults to 80 when no volume is set.
		/// </summary>
		int				m_iVoiceOverVolume			= 80;
		/// <summary>
		/// The OID links all default to 0, and this class does not check them against any existing
		/// line.
		/// </summary>
		int				m_iFastForwardLineOID		= 0;
		int				m_iNextLineOID				= 0;
        int				m_iCommandOverrideNextLineOID = 0;
		int				m_iNextConversationOID		= 0;
        bool			m_bCommandOverride			= false;
		/// <summary>
		/// Public as a field and also exposed through Silent; both read and write the same value.
		/// </summary>
		public bool		m_bSilent					= false;
        /// <summary>
        /// Starts null, unlike the command lists, so callers must check AnswerList for null before
        /// iterating it.
        /// </summary>
        List<CAnswer>	m_pCAnswerList				= null;

		List<CCommand>	m_pCPreCommandList			= new List<CCommand>();
		List<CCommand>	m_pCPostCommandList			= new List<CCommand>();
		
		
		public
			CLine()
		{
		}
		
		public void
			Initialize()
		{
		}

        public int
            OID
        {
            get { return m_iOID; }
            set { m_iOID = value; }
        }


        public string 
			Text
        {
            get { return m_sText; }
            set { m_sText = value; }
        }

        public string 
			VoiceOverFileName
        {
            get { return m_sVoiceOverFileName; }
            set { m_sVoiceOverFileName = value; }
        }
		
		public int 
			VoiceOverVolume
		{
			get { return m_iVoiceOverVolume; }
			set { m_iVoiceOverVolume = value; }
		}

        public int  
			FastForwardLineOID
        {
            get { return m_iFastForwardLineOID; }
            set { m_iFastForwardLineOID = value; }
        }

        public int  
			NextLineOID
        {
            get { return m_iNextLineOID; }
            set { m_iNextLineOID = value; }
        }
        
        public int  
			CommandOverrideNextLineOID
        {
            get { return m_iCommandOverrideNextLineOID; }
            set { m_iCommandOverrideNextLineOID = value; }
        }
        
        public int  
			NextConversationOID
        {
            get { return m_iNextConversationOID; }
            set { m_iNextConversationOID = value; }
        }

        public bool 
			CommandOverride
        {
            get { return m_bCommandOverride; }
            set { m_bCommandOverride = value; }
        }
        
        public bool 
			Silent
        {
            get { return m_bSilent; }
            set { m_bSilent = value; }
        }

        public List<CCommand>    
			PreCommandList
        {
            get { return m_pCPreCommandList; }
            set { m_pCPreCommandList = value; }
        }

        public List<CCommand>    
			PostCommandList
        {
            get { return m_pCPostCommandList; }
            set { m_pCPostCommandList = value; }
        }

        public List<CAnswer>   
			AnswerList
        {
            get { return m_pCAnswerList; }
            set { m_pCAnswerList = value; }
        }
    }
}
