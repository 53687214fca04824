/*
 * Copies a fixed list of lookup tables from one SQLite database file into another so that the
 * second file matches the first. The async method reads every row of each table from both files
 * into lists of column-name dictionaries. It matches rows by the first non-null value under any of
 * four ID column spellings, then inserts missing rows, updates changed ones and deletes target
 * rows whose ID is gone, all in one transaction on the target. The synchronous method compares
 * whole rows and uses no transaction. Both build parameterized statements through FormatValue,
 * which fills a parameter list that must then be attached to the same command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace PU.Services;

public class DictionariesSynchronization
{
    /// <summary>
    /// EMP_DB and WORK_DB are file paths placed straight into "Data Source=" connection strings;
    /// EMP_DB is only read and WORK_DB is written. An exception while opening a file is swallowed
    /// by the outer catch, and one inside the table loop rolls back and is printed, so either way
    /// the caller gets no exception and cannot tell whether synchronization happened.
    /// </summary>
    public static async Task SynchronizeDatabasesAsync(string EMP_DB, string WORK_DB)
    {
        try
        {
            // Tables are handled in this order, and each must exist in both files, because the
            // same SELECT runs against both connections and source columns are inserted into the
            // target by name.
            string[] TableList = new string[] {
				"DocumentTypes",
				"KodVred_1",
				"FormsSZV_TD_2020_TypesOfEvents",
				"DictionaryOrgType",
				"DictionaryPost",
				"DictionaryZvUch",
				"DictionaryZvPoch",
				"DictionarySOUZ",
				"DictionaryDealType",
				"DictionaryDealTime",
				"DictionaryAttestat",
				"DictionarySpecCh",
				"DictionarySysOpl",
				"DictionaryOBType",
				"DictionaryKvartal",
				"Countries",
				"DictionaryStatusZL",
				"DictionaryCategoryIP",
				"KodVred_2",
				"KodVred_3",
				"TariffPlat",
				"MROT",
				"DopTariff",
				"CodeBaseRW3_2015",
				"DictionaryReasonFired",
				"DictionaryCategory",
				"DictionaryViplati",
				"DictionaryOKWED",
				"UslDosrNazn",
				"TerrUsl",
				"OsobUslTruda",
				"IschislStrahStajOsn",
				"IschislStrahStajDop",
				"SpecOcenkaUslTruda"
			};

            using (var sourceConnection = new SQLiteConnection($"Data Source={EMP_DB}"))
            {
                using (var targetConnection = new SQLiteConnection($"Data Source={WORK_DB}"))
                {
                    await sourceConnection.OpenAsync();
                    await targetConnection.OpenAsync();

                    // One transaction spans every table, so an exception in any table undoes the
                    // changes already made to the tables before it.
                    using (var transaction = targetConnection.BeginTransaction())
                    {
                        try
                        {
                            foreach (var tableName in TableList)
                            {
                                // Both tables are read completely into memory before anything is
                                // written, so all comparisons below see the target as it was
                                // before this table's inserts, updates and deletes.
                                var targetData = new List<Dictionary<string, object>>();
                                var sourceData = new List<Dictionary<string, object>>();
                                using (var sourceCommand = new SQLiteCommand($"SELECT * FROM {tableName}", sourceConnection))
                                using (var targetCommand = new SQLiteCommand($"SELECT * FROM {tableName}", targetConnection))
                                {
                                    var sourceReader = await sourceCommand.ExecuteReaderAsync();
                                    var targetReader = await targetCommand.ExecuteReaderAsync();

                                    // Собираем данные для сравнения
                                    while (await sourceReader.ReadAsync())
                                    {
                                        var row = new Dictionary<string, object>();
                                        for (int i = 0; i < sourceReader.FieldCount; i++)
                                        {
                                            // A NULL column is stored as DBNull.Value, not as
                                            // null, which matters for the ID lookups below because
                                            // they skip only C# null.
                                            row[sourceReader.GetName(i)] = sourceReader.GetValue(i);
                                        }
                                        sourceData.Add(row);
                                    }

                                    while (await targetReader.ReadAsync())
                                    {
                                        var row = new Dictionary<string, object>();
                                        for (int i = 0; i < targetReader.FieldCount; i++)
                                        {
                                            row[targetReader.GetName(i)] = targetReader.GetValue(i);
                                        }
                                        targetData.Add(row);
                                    }

                                    // Получаем типы столбцов таблицы
                                    Dictionary<string, string> columnTypes = new Dictionary<string, string>();
                                    using (var columnCommand = new SQLiteCommand($"PRAGMA table_info({tableName})", sourceConnection))
                                    using (var columnReader = await columnCommand.ExecuteReaderAsync())
                                    {
                                        while (await columnReader.ReadAsync())
                                        {
                                            columnTypes[columnReader["name"].ToString()] = columnReader["type"].ToString();
                                        }
                                    }

                                    // Сравниваем данные и добавляем, обновляем или удаляем записи
                                    string[] idColumnNames = { "ID", "id", "Id", "iD" };

                                    foreach (var sourceRow in sourceData)
                                    {
                                        // The key is the value of the first of ID, id, Id, iD that
                                        // the row has and that is not null; since NULL was read as
                                        // DBNull.Value, a NULL ID column still counts as a key.
                                        object sourceId = idColumnNames.Select(name => sourceRow.ContainsKey(name) ? sourceRow[name] : null)
                                            .FirstOrDefault(value => value != null);
										// A target row's key is found the same way, from the four
										// ID spellings. Equals on boxed values also needs the same runtime
										// type, so an Int64 5 does not match a Double 5.
										var exists = targetData.FirstOrDefault(t => idColumnNames.Select(name => t.ContainsKey(name) ? t[name] : null)
											.FirstOrDefault(value => value != null)?.Equals(sourceId) == true);

                                        // A source row without any ID column gets a null key.
                                        // Equals(null) is then false for every target row, so such
                                        // rows are never matched and are inserted on every run.
                                        if (exists == null)
                                        {
                                            // Вставка новой записи
                                            var parameters = new List<SQLiteParameter>();
                                            var columns = string.Join(", ", sourceRow.Keys);
                                            // Placeholders are numbered in column order. For
                                            // example, the row {ID=7, Name="A"} with types INTEGER
                                            // and TEXT gives "ID, Name" and "@p0, @p1", bound to 7
                                            // and "A".
                                            var surceForamtValues = string.Join(", ", sourceRow.Select(kv => FormatValue(kv.Value, columnTypes[kv.Key], parameters)));

                                            var insertCommand = new SQLiteCommand(
                                                $"INSERT INTO {tableName} ({columns}) VALUES ({surceForamtValues})",
                                                targetConnection, transaction
												);
                                            // The parameters can be added only after the SQL text
                                            // is built, because FormatValue fills the list while
                                            // the placeholders are generated.
                                            insertCommand.Parameters.AddRange(parameters.ToArray());
                                            await insertCommand.ExecuteNonQueryAsync();
                                        }
                                        else
                                        {
                                            // Обновление записи, если данные изменились
                                            bool mustBeUpdate = false;
                                            var parameters = new List<SQLiteParameter>();
                                            List<string> updateConditions = new List<string>();
                                            List<string> whereConditions = new List<string>();
                                            foreach (var kv in sourceRow)
                                            {
                                                // A column that the target row lacks counts as null,
                                                // which never equals a source value, even DBNull, so
                                                // that column always goes into SET.
                                                if (!AreValuesEqual(exists.ContainsKey(kv.Key) ? exists[kv.Key] : null, kv.Value))
                                                {
                                                    mustBeUpdate = true;
                                                    // Only changed columns are listed in SET, and their
                                                    // placeholders take the first numbers in the shared
                                                    // list.
                                                    updateConditions.Add($"{kv.Key} = {FormatValue(kv.Value, columnTypes[kv.Key], parameters)}");
                                                }
                                            }
                                            // WHERE lists every column of the target row as it was
                                            // read, not just the ID, with IS NULL for NULLs
                                            // because "= NULL" never matches. With one changed
                                            // column the result is, for example, SET Name = @p0
                                            // WHERE ID = @p1 AND Name = @p2.
                                            foreach (var kv in exists)
                                            {
                                                var val = kv.Value == null || kv.Value.Equals(DBNull.Value) ? "IS NULL" : "= " + FormatValue(kv.Value, columnTypes[kv.Key], parameters);
                                                whereConditions.Add($"{kv.Key} {val}");
											}

                                            // When no column differs, no statement runs, and the
                                            // parameters built for WHERE are dropped.
                                            if (mustBeUpdate)
                                            {
                                                var updateCommand = new SQLiteCommand(
                                                    $"UPDATE {tableName} SET {string.Join(", ", updateConditions)} WHERE {string.Join(" AND ", whereConditions)}",
                                                    targetConnection, transaction);
                                                updateCommand.Parameters.AddRange(parameters.ToArray());
												await updateCommand.ExecuteNonQueryAsync();
											}
                                        }
                                    }

                                    // Удаляем записи в целевой базе, если их нет в исходной
                                    foreach (var targetRow in targetData)
                                    {
                                        object targetId = idColumnNames.Select(name => targetRow.ContainsKey(name) ? targetRow[name] : null)
                                            .FirstOrDefault(value => value != null);
                                        // A target row with no ID value is never deleted. Any
                                        // other target row is kept when some source row holds its
                                        // key under any of the four spellings, compared with
                                        // Equals, so the runtime types must agree.
                                        if ( targetId != null && !sourceData.Any(s => idColumnNames.Any(name => s.ContainsKey(name) && s[name].Equals(targetId))))
                                        {
                                            // Удаляем запись
                                            var parameters = new List<SQLiteParameter>();
                                            // The delete matches by ID columns only, with one
                                            // condition for each ID spelling present in the target
                                            // row, joined with AND.
                                            var whereClause = string.Join(" AND ", idColumnNames.Select(name => targetRow.ContainsKey(name) ? name + " = " + FormatValue(targetRow[name], columnTypes[name], parameters) : null).Where(x=>x!=null));
                                            var deleteCommand = new SQLiteCommand(
                                                $"DELETE FROM {tableName} WHERE {whereClause}",
                                                targetConnection, transaction);
                                            deleteCommand.Parameters.AddRange(parameters.ToArray());
                                            await deleteCommand.ExecuteNonQueryAsync();
                                        }
                                    }
                                }
                            }

                            // Завершаем транзакцию
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Откатываем изменения в случае ошибки
                            transaction.Rollback();
                            // After the rollback only the message is printed, and the method
                            // returns normally.
                            Console.WriteLine($"Ошибка при синхронизации: {ex.Message}");
                        }
                        finally
                        {
                            // These Close calls run whether the commit happened or not; the using
                            // blocks around them also dispose both connections.
                            sourceConnection.Close();
                            targetConnection.Close();
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }



    /// <summary>
    /// Two nulls are equal and a single null is unequal. Otherwise Equals decides, so boxed values
    /// must have the same runtime type and value, and DBNull.Value equals only itself.
    /// </summary>
    private static bool AreValuesEqual(object a, object b)
    {
        if (a == null && b == null) return true;
        if (a == null || b == null) return false;
        return a.Equals(b);
    }

    // Формирование параметров для SQL-запроса с учётом типа данных
    private static string FormatValue(object value, string type, List<SQLiteParameter> parameters)
    {
        // The name comes from the list's current count, so the third call on one list returns @p2.
        // Names are unique only within that list, which is why one list must serve one command.
        var name = "@p" + parameters.Count;
        object parameterValue;

        // Both null and DBNull become DBNull.Value, which binds as SQL NULL whatever the column
        // type.
        if (value == null || value is DBNull)
        {
            parameterValue = DBNull.Value;
        }
        else
        {
            // Type names must match exactly and are case-sensitive; any other declared type, such
            // as a lowercase one or one with a length, goes to the default branch and is bound as
            // a string.
            switch (type)
            {
                case "TEXT":
                    parameterValue = value.ToString();
                    break;
                case "INTEGER":
                    parameterValue = value;
                    break;
                case "REAL":
                    parameterValue = value;
                    break;
                case "BLOB":
                    // The cast throws InvalidCastException unless the value read is a byte array.
                    parameterValue = (byte[])value;
                    break;
                case "DATETIME":
                    // The value must be a DateTime or the cast throws. It is written as a
                    // date-only string, so the time of day is lost.
                    parameterValue = ((DateTime)value).ToString("yyyy-MM-dd");
                    break;
                default:
                    parameterValue = value.ToString();
                    break;
            }
        }

        parameters.Add(new SQLiteParameter(name, parameterValue));
        return name;
    }

    /// <summary>
    /// Runs without a transaction and compares whole rows. Every value is bound as it was read, so a
    /// changed row is inserted anew and the old row deleted, rather than updated.
    /// </summary>
    public static void SynchronizeDatabases(string EMP_DB, string WORK_DB)
    {
        // The same table list is used as in the async method, and any exception anywhere, even in
        // the middle of a table, is swallowed here.
        try
        {
            // Список таблиц для синхронизации
            string[] TableList = new string[] {
            "DocumentTypes",
            "KodVred_1",
            "FormsSZV_TD_2020_TypesOfEvents",
            "DictionaryOrgType",
            "DictionaryPost",
            "DictionaryZvUch",
            "DictionaryZvPoch",
            "DictionarySOUZ",
            "DictionaryDealType",
            "DictionaryDealTime",
            "DictionaryAttestat",
            "DictionarySpecCh",
            "DictionarySysOpl",
            "DictionaryOBType",
            "DictionaryKvartal",
            "Countries",
            "DictionaryStatusZL",
            "DictionaryCategoryIP",
            "KodVred_2",
            "KodVred_3",
            "TariffPlat",
            "MROT",
            "DopTariff",
            "CodeBaseRW3_2015",
            "DictionaryReasonFired",
            "DictionaryCategory",
            "DictionaryViplati",
            "DictionaryOKWED",
            "UslDosrNazn",
            "TerrUsl",
            "OsobUslTruda",
            "IschislStrahStajOsn",
            "IschislStrahStajDop",
            "SpecOcenkaUslTruda"
        };

            using (var sourceConnection = new SQLiteConnection($"Data Source={EMP_DB}"))
            using (var targetConnection = new SQLiteConnection($"Data Source={WORK_DB}"))
            {
                sourceConnection.Open();
                targetConnection.Open();

                foreach (var tableName in TableList)
                {
                    using (var sourceCommand = new SQLiteCommand($"SELECT * FROM {tableName}", sourceConnection))
                    using (var targetCommand = new SQLiteCommand($"SELECT * FROM {tableName}", targetConnection))
                    {
                        var sourceReader = sourceCommand.ExecuteReader();
                        var targetReader = targetCommand.ExecuteReader();

                        var sourceData = new List<Dictionary<string, object>>();
                        var targetData = new List<Dictionary<string, object>>();

                        while (sourceReader.Read())
                        {
                            var row = new Dictionary<string, object>();
                            for (int i = 0; i < sourceReader.FieldCount; i++)
                            {
                                row[sourceReader.GetName(i)] = sourceReader.GetValue(i);
                            }
                            sourceData.Add(row);
                        }

                        while (targetReader.Read())
                        {
                            var row = new Dictionary<string, object>();
                            for (int i = 0; i < targetReader.FieldCount; i++)
                            {
                                row[targetReader.GetName(i)] = targetReader.GetValue(i);
                            }
                            targetData.Add(row);
                        }

                        // Сравниваем данные и добавляем или удаляем записи
                        foreach (var row in sourceData)
                        {
                            // SequenceEqual compares key/value pairs in enumeration order using
                            // Equals on the boxed values. Two rows are equal only if the columns
                            // appear in the same order and every value has the same type and
                            // content, so a changed row is treated as a new one.
                            if (!targetData.Any(t => t.SequenceEqual(row)))
                            {
                                var parameters = new List<SQLiteParameter>();
                                var columns = string.Join(", ", row.Keys);
                                // Values are bound as they were read, so a NULL value is inserted
                                // as NULL.
                                var values = string.Join(", ", row.Values.Select(v => FormatValue(v, "INTEGER", parameters)));
                                // With no transaction, each statement is committed by itself, so a
                                // failure partway through leaves the earlier inserts and deletes
                                // in place.
                                var insertCommand = new SQLiteCommand($"INSERT INTO {tableName} ({columns}) VALUES ({values})", targetConnection);
                                insertCommand.Parameters.AddRange(parameters.ToArray());
                                insertCommand.ExecuteNonQuery();

                            }
                        }
                        // Удалить записи в целевой базе данных, которых нет в исходной

                        foreach (var row in targetData)
                        {
                            // The check uses the source rows read before this table's inserts, and
                            // target rows just inserted are not in targetData, so they are never
                            // deleted.
                            if (!sourceData.Any(s => s.SequenceEqual(row)))
                            {
                                var parameters = new List<SQLiteParameter>();
                                // Every column is part of the condition, NULL columns as IS NULL,
                                // so only rows identical to the one read are deleted, including
                                // duplicates of it.
                                var condition = string.Join(" AND ", row.Select(kv => kv.Value == null || kv.Value is DBNull ? kv.Key + " IS NULL" : string.Format("{0} = {1}", kv.Key, FormatValue(kv.Value, "INTEGER", parameters))));
                                var deleteCommand = new SQLiteCommand($"DELETE FROM {tableName} WHERE {condition}", targetConnection);
                                deleteCommand.Parameters.AddRange(parameters.ToArray());
                                deleteCommand.ExecuteNonQuery();
                            }
                        }
                    }
                }

                sourceConnection.Close();
                targetConnection.Close();
            }
        }
        catch (Exception)
        {
        }
    }
}
