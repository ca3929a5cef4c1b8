/*
 * Base for the website, template and user notification services: each subclass passes its row type
 * and a display name, and every result carries that name in its message.
 */
using Microsoft.EntityFrameworkCore;
using Model;
using System;
using System.Threading.Tasks;
using Utility;

namespace Service
{
    // What the table services share: list, add, find by id, and change or remove a row found by id.
    public abstract class EntityService<T> where T : class
    {
        protected readonly ApplicationDbContext _context;
        /// <summary>
        /// Leads every message, e.g. "Website" gives "Website not found."
        /// </summary>
        private readonly string _name;

        protected EntityService(ApplicationDbContext context, string name)
        {
            _context = context;
            _name = name;
        }

        protected async Task<ResponseDataList<T>> ListAsync()
        {
            return new ResponseDataList<T> { Data = await _context.Set<T>().ToListAsync(), Status = true, Message = _name + " list fetched successfully." };
        }

        protected async Task<ResponseStatus> AddAsync(T entity)
        {
            // Only marks the row as added; the save below also writes any other pending changes on
            // this context, such as link rows queued just before.
            _context.Add(entity);
            await _context.SaveChangesAsync();
            return new ResponseStatus { Status = true, Message = _name + " added successfully." };
        }

        protected async Task<ResponseData<T>> FindAsync(string id)
        {
            // Looks up by primary key, returning an instance the context already tracks before
            // going to the database.
            var entity = await _context.Set<T>().FindAsync(id);
            if (entity == null)
            {
                return new ResponseData<T> { Status = false, Message = _name + " not found." };
            }

            return new ResponseData<T> { Data = entity, Status = true, Message = _name + " fetched successfully." };
        }

        /// <summary>
        /// Finds the row, runs the change on it and saves; a missing row's not-found result is
        /// returned as is and nothing is saved. done fills the message, e.g. "Website status
        /// updated successfully."
        /// </summary>
        protected async Task<ResponseStatus> ChangeAsync(string id, Action<T> change, string done)
        {
            var found = await FindAsync(id);
            if (!found.Status)
            {
                return found;
            }

            change(found.Data);
            await _context.SaveChangesAsync();
            return new ResponseStatus { Status = true, Message = _name + " " + done + " successfully." };
        }
    }
}
