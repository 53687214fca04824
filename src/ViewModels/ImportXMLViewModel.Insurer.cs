/*
 * Reads one insurer element from imported XML, plus an optional element describing its head, and
 * either updates the stored Insurer with the same registration number or adds a new one. The
 * registration number, stripped of hyphens, is the only match key against db.Insurer. A
 * 12-character INN makes the payer type 1, and its short name is then split into last, first and
 * middle names. The method sets the class field newInsurer, reads updateInsData to decide whether
 * an existing record is touched, and saves through db immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PU.Models;
using PU.Services;
using System.Xml.Linq;
using Avalonia.Data.Converters;
using ReactiveUI;

namespace PU.ViewModels
{
    public partial class ImportXMLViewModel : ViewModelBase
    {
        private Insurer ImportInsurerFromXML(XElement node, XElement boss)
		{
			// РегНомер is required: if it is absent, .Value on null throws. Hyphens are removed
			// one at a time, so "087-001-012345" becomes "087001012345".
			string regnum = node.Element("РегНомер").Value;
			while (regnum.Contains("-"))
			{
				regnum = regnum.Remove(regnum.IndexOf('-'), 1);
			}

			// Every field starts as an empty string, so absent elements are stored or compared as
			// "" rather than null.
			string nameshort = "";
			string inn = "";
			string kpp = "";
			string okfs = "";
			string ogku = "";
			string okpo = "";
			string okved = "";
			string egrul = "";
			string tel = "";
			string email = "";
			string kks = "";

			byte type = 0;	// 1 - ИП
			string lname = "";
			string fname = "";
			string mname = "";
			// определение организации или ИП
			if (node.Element("НаименованиеОрганизации") != null)
			{
				nameshort = node.Element("НаименованиеОрганизации").Value;
			}
			else if (node.Element("Наименование") != null)
			{
				nameshort = node.Element("Наименование").Value;
			}
			if (node.Element("КПП") != null)
			{
				kpp = node.Element("КПП").Value;
			}
			if (node.Element("ИНН") != null)
			{
				inn = node.Element("ИНН").Value;
			}
			if (node.Element("ОКФС") != null)
			{
				okfs = node.Element("ОКФС").Value;
			}
			if (node.Element("ОКОГУ") != null)
			{
				ogku = node.Element("ОКОГУ").Value;
			}
			if (node.Element("ОКПО") != null)
			{
				okpo = node.Element("ОКПО").Value;
			}
			if (node.Element("КодПоОКВЭД") != null)
			{
				okved = node.Element("КодПоОКВЭД").Value;
			}
			if (node.Element("ОГРН") != null)
			{
				egrul = node.Element("ОГРН").Value;
			}
			// ОГРНИП is read after ОГРН, so when both are present the ОГРНИП value wins.
			if (node.Element("ОГРНИП") != null)
			{
				egrul = node.Element("ОГРНИП").Value;
			}
			if (node.Element("Телефон") != null)
			{
				tel = node.Element("Телефон").Value;
			}
			if (node.Element("АдресЭлПочты") != null)
			{
				email = node.Element("АдресЭлПочты").Value;
			}
			if(node.Element("КодКатСтрахФЛ") != null)
			{
				kks = node.Element("КодКатСтрахФЛ").Value;
			}

			// Only the INN length picks the type: a 10-character or missing INN leaves type 0 and
			// skips name splitting.
			if (inn.Length == 12)
			{
				type = 1;

				// Splitting is on single spaces, so "Ivanov Ivan Petrovich Jr" gives "Ivanov",
				// "Ivan" and the middle name "Petrovich Jr". A double space yields an empty part.
				var fio = nameshort.Split(' ');
				if (fio.Length >= 1)
				{
					lname = fio[0];
				}
				if (fio.Length >= 2)
                {
					fname = fio[1];
                }
				if(fio.Length >= 3)
				{
					for(int i = 2; i < fio.Length; i++)
                    {
						if (i > 2) mname += " ";
						mname += fio[i];
                    }
				}
			}

			// руководитель страхователя
			Insurer insurer = new Insurer();
			string bossDolgn = "";
			string bossFio = "";
			if (boss != null)
			{
				if (boss.Element("Должность") != null)
				{
					bossDolgn = boss.Element("Должность").Value.ToString();
				}
				if (boss.Element("ФИО") != null)
				{
					var bossinfo = boss.Element("ФИО");
					// Missing parts become empty strings but are still joined, so a missing
					// Отчество leaves a trailing space.
					bossFio = string.Join(" ", new string[] {
						bossinfo.Element("Фамилия") != null ? bossinfo.Element("Фамилия").Value.ToString() : "",
						bossinfo.Element("Имя") != null ? bossinfo.Element("Имя").Value.ToString() : "",
						bossinfo.Element("Отчество") != null ? bossinfo.Element("Отчество").Value.ToString() : ""
					});
				}
			}

			if (db.Insurer.Any(x => x.RegNum == regnum))
			{
				newInsurer = false;
				insurer = db.Insurer.First(x => x.RegNum == regnum);
				if (updateInsData)
				{
					// The boss fields do not set hasChanges, so on their own they never trigger
					// the SaveChanges below.
					insurer.BossDolgn = bossDolgn;
					insurer.BossFIO = bossFio;

					bool hasChanges = false;
					if (type != insurer.TypePayer)
					{
						insurer.TypePayer = type;
						hasChanges = true;
					}
					if (insurer.NameShort != nameshort)
					{
						insurer.NameShort = nameshort;
						hasChanges = true;
					}
					// Name is filled only when empty, so a stored full name survives reimport.
					if (string.IsNullOrEmpty(insurer.Name))
					{
						insurer.Name = nameshort;
						hasChanges = true;
					}
					if (insurer.RegNum != regnum)
					{
						insurer.RegNum = regnum;
						hasChanges = true;
					}
					if (insurer.INN != inn)
					{
						insurer.INN = inn;
						hasChanges = true;
					}
					if (insurer.KPP != kpp)
					{
						insurer.KPP = kpp;
						hasChanges = true;
					}
					if (insurer.OKFS != okfs)
					{
						insurer.OKFS = okfs;
						hasChanges = true;
					}
					if (insurer.OKOGU != ogku)
					{
						insurer.OKOGU = ogku;
						hasChanges = true;
					}
					if (insurer.OKPO != okpo)
					{
						insurer.OKPO = okpo;
						hasChanges = true;
					}
					if (insurer.OKWED != okved)
					{
						insurer.OKWED = okved;
						hasChanges = true;
					}
					if (insurer.PhoneContact != tel)
					{
						insurer.PhoneContact = tel;
						hasChanges = true;
					}
					if (insurer.Mail != email)
					{
						insurer.Mail = email;
						hasChanges = true;
					}
					if (type == 1)
					{
						if (insurer.LastName != lname)
						{
							insurer.LastName = lname;
							hasChanges = true;
						}
						if (insurer.FirstName != fname)
						{
							insurer.FirstName = fname;
							hasChanges = true;
						}
						if (insurer.MiddleName != mname)
						{
							insurer.MiddleName = mname;
							hasChanges = true;
						}
						// EGRIP, EGRUL and CategoryIP are assigned whenever the source value is
						// non-empty, even if it is unchanged. This sets hasChanges and forces a
						// save.
						if (!string.IsNullOrEmpty(egrul))
						{
							insurer.EGRIP = egrul;
							hasChanges = true;
						}
						if (!string.IsNullOrEmpty(kks))
						{
							// Category codes not found in DictionaryCategoryIP are silently
							// ignored, and the stored category is kept.
							if(db.DictionaryCategoryIP.Any(x => x.Code == kks))
							{
								insurer.CategoryIP = kks;
								hasChanges = true;
							}
						}
					}
					else
					{
						if (!string.IsNullOrEmpty(egrul))
						{
							insurer.EGRUL = egrul;
							hasChanges = true;
						}
					}
					
					if (hasChanges)
					{
						db.Entry(insurer).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
						db.SaveChanges();
					}
				}
			}
			else
			{
				// A new record gets both NameShort and Name from the same imported name.
				newInsurer = true;
				insurer.BossDolgn = bossDolgn;
				insurer.BossFIO = bossFio;

				insurer.TypePayer = type;

				insurer.NameShort = nameshort;
				insurer.Name = nameshort;
				insurer.RegNum = regnum;
				insurer.INN = inn;
				insurer.KPP = kpp;
				insurer.OKFS = okfs;
				insurer.OKOGU = ogku;
				insurer.OKPO = okpo;
				insurer.OKWED = okved;
				insurer.PhoneContact = tel;
				insurer.Mail = email;

				if (type == 1)
				{
					insurer.LastName = lname;
					insurer.FirstName = fname;
					insurer.MiddleName = mname;

					// This branch tests with IsNullOrWhiteSpace, while the update branch uses
					// IsNullOrEmpty, so a whitespace-only ОГРН is stored only on update.
					if (!string.IsNullOrWhiteSpace(egrul))
					{
						insurer.EGRIP = egrul;
					}

					if(!string.IsNullOrEmpty(kks))
					{
						if (db.DictionaryCategoryIP.Any(x => x.Code == kks))
						{
							insurer.CategoryIP = kks;
						}
					}
				}
				else if (!string.IsNullOrWhiteSpace(egrul))
				{
					insurer.EGRUL = egrul;
				}

				db.Insurer.Add(insurer);
				db.SaveChanges();
			}

			// The returned entity is the one tracked by db, either found or just added.
			return insurer;
		}

	}
}
