using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
	//implements the dependency on the entity from the formula; every entity use is stored in dependency object;
	//moreover, the entity could be used in the formula in the different shape, say, CurrentBid and {CurrentBid}, from
	//syntactical perspective are absolutely the same term; the dependecy object would hold only one entity use for them
	internal class FormulaDependency : IFormulaDependency
	{
		private string mEntityName;
		private string mEntityID;
		private EntityTypes mEntityType;
		private List<string> mTerms;

		//construct the dependecy object
		public FormulaDependency(string sEntityID, EntityTypes type, string name, string term)
		{
			mEntityID = sEntityID;
			mEntityType = type;
			mEntityName = name;
			mTerms = new List<string>();
			// the term that created the dependency is always the first in the list
			mTerms.Add(term);
		}

		//returns the name of used entity
		public string EntityName
		{
			get 
			{
				return mEntityName;
			}

			set 
			{
				// settable so a rename can update the stored name; the id and type stay fixed
				mEntityName = value;
			}
		}

		//returns the id of the entity (if the entity is in project already)
		public string EntityID
		{
			get 
			{
				return mEntityID;
			}
		}

		//returns the type of the entiy
		public EntityTypes EntityType
		{
			get 
			{
				return mEntityType;
			}
		}

		//returns the list of terms, that should be matched
		//to update dependency information (say, when the entity name is changed)
		internal IEnumerable<string> Terms
		{
			get
			{
				return mTerms;
			}
		}

		//adds the term (the entity is present in the formula using the fomat, defined in this term)
		internal void AddTerm(string sTerm)
		{
			// duplicate terms are ignored and fire no event
			if (!mTerms.Contains(sTerm))
			{
				mTerms.Add(sTerm);
				if (OnTermAdded != null)
					OnTermAdded(this, new TermAddedEventArgs(sTerm));
			}
		}

		//this event to be fired, after new term is adder to term list (say, the entity is encounted once again in the formula)
		internal event EventHandler<TermAddedEventArgs> OnTermAdded;
	}

	internal class TermAddedEventArgs : System.EventArgs
	{
		private string mTerm;
		public TermAddedEventArgs(string sTerm)
		{
			mTerm = sTerm;
		}

		public string Term
		{
			get { return mTerm; }
		}
	}
}
